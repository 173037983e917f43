using System;

internal unsafe partial class Module1
{
	private static int s_videoSetupClassTable;
	private static int s_systemSetupClassTable;
	private static int s_pageClassTable;
	private static AFX_MSGMAP* s_pageMessageMap;

	private static AFX_MSGMAP* PageGetMessageMap(CWnd* page)
	{
		if (s_pageMessageMap == null)
		{
			s_pageMessageMap = BuildMessageMap();
		}
		return s_pageMessageMap;
	}

	/// <summary>Constructs a page of the given size and template with the class's table (built
	/// once) and creates its window as a child of the main dialog.</summary>
	private static CDialog* CreatePage(uint size, uint nIDTemplate, ref int classTable, void* doDataExchange, CWnd* parent)
	{
		CDialog* page = (CDialog*)@new(size);
		DialogConstruct(page, nIDTemplate, parent);
		if (classTable == 0)
		{
			classTable = NewClassTable((delegate*<CWnd*, AFX_MSGMAP*>)&PageGetMessageMap, doDataExchange, null, null, null);
		}
		*(int*)page = classTable;
		DialogCreateFromId(page, nIDTemplate, parent);
		return page;
	}

	/// <summary>The video setup page: its template (130) with the channel list 1010 bound at 132.</summary>
	internal static CVideoSetupDlg* CreateVideoSetupDlg(CWnd* parent)
	{
		return (CVideoSetupDlg*)CreatePage((uint)sizeof(CVideoSetupDlg), 130u, ref s_videoSetupClassTable, (delegate*<CVideoSetupDlg*, CDataExchange*, void>)&VideoSetupDoDataExchange, parent);
	}

	internal static void VideoSetupDoDataExchange(CVideoSetupDlg* self, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1010, (CWnd*)((nint)self + 132));
	}

	/// <summary>Reloads the channel list from the config; nothing is left to save.</summary>
	internal static void VideoSetupReload(CVideoSetupDlg* self, int reload)
	{
		_ae_config* config = ((CActiveAlertApp*)AfxGetApp())->m_config;
		CListCtrl* list = (CListCtrl*)((nint)self + 132);
		// 4105 is LVM_DELETEALLITEMS.
		SendMessageA(list->wnd._hWnd, 4105u, 0u, 0);
		for (int i = 0; i < ae_config_get_num_channels(config); i++)
		{
			int channelId = ae_config_map_index_to_channelId(config, i);
			string row = channelId == -1 ? "(no channel)" : "Channel " + channelId + ", product " + ae_config_get_channel_product_type(config, i);
			ListCtrlInsertItem(list, i, NativeString(row));
		}
		self->m_needToSave = 0;
	}

	/// <summary>Applies the page: the list holds no edits apart from the config, so nothing is
	/// left to save.</summary>
	internal static void VideoSetupApply(CVideoSetupDlg* self)
	{
		self->m_needToSave = 0;
	}

	/// <summary>The number of valid channels of the config that have that product type.</summary>
	internal static int VideoSetupGetNumChannelsOfProduct(CVideoSetupDlg* self, int productType)
	{
		_ae_config* config = ((CActiveAlertApp*)AfxGetApp())->m_config;
		int count = 0;
		for (int i = 0; i < ae_config_get_num_channels(config); i++)
		{
			if (ae_config_map_index_to_channelId(config, i) != -1 && ae_config_get_channel_product_type(config, i) == productType)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>The page may be left unless it has unsaved edits and the user keeps them (No to the
	/// discard box); Yes discards them by reloading.</summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool VideoSetupCanLeave(CVideoSetupDlg* self)
	{
		if (self->m_needToSave == 0)
		{
			return true;
		}
		if (AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_CONFIRM_DISCARD, AE_Bool.AE_FALSE), 36u, 0u) != 6)
		{
			return false;
		}
		VideoSetupReload(self, 1);
		return true;
	}

	/// <summary>The system setup page: its template (131) with the property list 1020 bound at 120.</summary>
	internal static CSystemSetupDlg* CreateSystemSetupDlg(CWnd* parent)
	{
		return (CSystemSetupDlg*)CreatePage((uint)sizeof(CSystemSetupDlg), 131u, ref s_systemSetupClassTable, (delegate*<CSystemSetupDlg*, CDataExchange*, void>)&SystemSetupDoDataExchange, parent);
	}

	internal static void SystemSetupDoDataExchange(CSystemSetupDlg* self, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1020, (CWnd*)((nint)self + 120));
	}

	/// <summary>Reloads the property list from the working system config.</summary>
	internal static void SystemSetupReload(CSystemSetupDlg* self)
	{
		_ae_system_config* config = ((CActiveAlertApp*)AfxGetApp())->m_configTmp;
		CListCtrl* list = (CListCtrl*)((nint)self + 120);
		SendMessageA(list->wnd._hWnd, 4105u, 0u, 0);
		self->m_numProperties = ae_system_config_get_num_properties(config);
		for (int i = 0; i < self->m_numProperties; i++)
		{
			string row = ManagedString(ae_system_config_get_property_name(config, i)) + " = " + ManagedString(ae_system_config_get_property_value(config, i));
			ListCtrlInsertItem(list, i, NativeString(row));
		}
	}

	/// <summary>The extra page: a plain dialog from template 132.</summary>
	internal static CExtraDlg* CreateExtraDlg(CWnd* parent)
	{
		return (CExtraDlg*)CreatePage((uint)sizeof(CExtraDlg), 132u, ref s_pageClassTable, null, parent);
	}

	/// <summary>Reloads the active calibration dialog; the program creates none, so
	/// m_activeCalDlg stays null and this is never reached.</summary>
	internal static void ActiveCalReload(CActiveCalDlg* self)
	{
	}
}
