// Replacement of the AE library (the alert engine the front end configures): a small working
// version. The config, the system config and the engine state are managed objects behind native
// handles allocated with @new (below 2 GB); out-pointers are written as 4-byte slots.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;

internal struct AE_CalibrationPoint { public int left, right, leftX, leftY, rightX, rightY; }

internal unsafe partial class Module1
{
	/// <summary>One channel position: its settings, its native zones and its cached blank frame.</summary>
	private sealed class AeChannel
	{
		public int Id, ProductType, Width = 640, Height = 480, Frame;
		public bool Valid = true, Selected = true;
		public List<int> Zones = new List<int>();
	}

	/// <summary>The managed state behind a _ae_config.</summary>
	private sealed class AeConfigState
	{
		public List<AeChannel> Channels = new List<AeChannel>();
		public List<AE_CalibrationPoint> Points = new List<AE_CalibrationPoint>();
		public int DefaultProductType, ActiveChannel = -1, ActiveZone = -1;
		public bool Changed, Running = true;

		/// <summary>Takes over the content of a freshly built state; the engine (re)starts.</summary>
		public void Replace(AeConfigState other)
		{
			Channels = other.Channels;
			Points = other.Points;
			DefaultProductType = other.DefaultProductType;
			ActiveChannel = other.ActiveChannel;
			ActiveZone = other.ActiveZone;
			Running = true;
			Changed = true;
		}
	}

	/// <summary>A system config property; the native copies are made on first request.</summary>
	private sealed class AeProperty
	{
		public string Name, Value;
		public int NativeName, NativeValue;
	}

	private static int s_aeEmpty;
	private static readonly string[] s_aeGuiTexts =
	{
		"Video Setup", "System Setup", "Extra", "Multiview Calibration",
		"Discard the changes to the configuration?",
		"Unable to read the database configuration XML.",
		"Unable to read the fusion admin XML.",
		"The engine refused the request.",
		"A camera pair needs 1 to 5 calibration points.",
		"Finish picking the calibration point first."
	};
	private static readonly int[] s_aeGuiMessages = new int[10];
	// The attributes of a CalibrationPoint element, in the field order of AE_CalibrationPoint.
	private static readonly string[] s_aePointAttrs = { "left", "right", "leftX", "leftY", "rightX", "rightY" };
	// Product type -> whether simulated live video from a file is allowed.
	private static readonly Dictionary<int, bool> s_aeProducts = new Dictionary<int, bool> { { 1, true }, { 2, false }, { 3, true }, { 4, false } };

	/// <summary>Init of a native object that is one int holding a GCHandle: *slot = the object.</summary>
	private static AE_Status AeInit(int* slot, object state)
	{
		int* p = (int*)@new(4u);
		*p = (int)GCHandle.ToIntPtr(GCHandle.Alloc(state));
		*slot = (int)p;
		return AE_Status.AE_SUCCESS;
	}

	/// <summary>Finish of such an object: frees its GCHandle and zeroes *slot.</summary>
	private static void AeFinish(int* slot)
	{
		GCHandle.FromIntPtr(new IntPtr(*(int*)*slot)).Free();
		*(int*)*slot = 0;
		*slot = 0;
	}

	/// <summary>A native copy of text made once and kept in slot.</summary>
	private static sbyte* AeCached(ref int slot, string text)
	{
		if (slot == 0)
		{
			slot = (int)NativeString(text);
		}
		return (sbyte*)slot;
	}

	/// <summary>The managed object behind a native object whose first int is a GCHandle.</summary>
	private static T AeTarget<T>(int* p) where T : class
	{
		return (T)GCHandle.FromIntPtr(new IntPtr(*p)).Target;
	}

	private static AeConfigState AeState(_ae_config* config) => AeTarget<AeConfigState>((int*)config);

	private static List<AeProperty> AeProps(_ae_system_config* config) => AeTarget<List<AeProperty>>((int*)config);

	/// <summary>The channel at a position, or null past the config's channels.</summary>
	private static AeChannel AeChannelAt(_ae_config* config, int index)
	{
		List<AeChannel> channels = AeState(config).Channels;
		return index >= 0 && index < channels.Count ? channels[index] : null;
	}

	private static AeChannel AeChannelById(_ae_config* config, int channelId) => AeState(config).Channels.Find(c => c.Id == channelId);

	private static sbyte* AeEmpty() => AeCached(ref s_aeEmpty, "");

	private static int AeNewZone(int id)
	{
		_ae_Zone* zone = (_ae_Zone*)@new((uint)sizeof(_ae_Zone));
		zone->id = id;
		return (int)zone;
	}

	private static bool AeIsFileError(Exception e)
	{
		return e is IOException || e is UnauthorizedAccessException || e is ArgumentException
			|| e is NotSupportedException || e is System.Security.SecurityException;
	}

	/// <summary>The root element when the text is well-formed XML with that root, else null.</summary>
	private static XmlElement AeLoadXml(string text, string rootName)
	{
		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(text.TrimStart('\uFEFF'));
		}
		catch (XmlException)
		{
			return null;
		}
		return doc.DocumentElement != null && doc.DocumentElement.Name == rootName ? doc.DocumentElement : null;
	}

	/// <summary>An integer attribute; a missing one gives fallback, or a FormatException when it is required.</summary>
	private static int AeAttr(XmlElement e, string name, int? fallback = null)
	{
		if (!e.HasAttribute(name))
		{
			return fallback ?? throw new FormatException(e.Name + " needs " + name);
		}
		return int.Parse(e.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture);
	}

	/// <summary>A new state from a config document, or null when an attribute is missing or malformed.</summary>
	private static AeConfigState AeParseConfig(XmlElement root)
	{
		AeConfigState s = new AeConfigState();
		try
		{
			s.DefaultProductType = AeAttr(root, "defaultProductType", 0);
			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement e = node as XmlElement;
				if (e == null)
				{
					continue;
				}
				switch (e.Name)
				{
				case "Channel":
					AeChannel channel = new AeChannel
					{
						Id = AeAttr(e, "id"),
						Valid = AeAttr(e, "valid", 1) != 0,
						Selected = AeAttr(e, "selected", 1) != 0,
						ProductType = AeAttr(e, "productType", s.DefaultProductType),
						Width = AeAttr(e, "width", 640),
						Height = AeAttr(e, "height", 480)
					};
					foreach (XmlNode child in e.ChildNodes)
					{
						if (child is XmlElement zone && zone.Name == "Zone")
						{
							channel.Zones.Add(AeNewZone(AeAttr(zone, "id")));
						}
					}
					s.Channels.Add(channel);
					break;
				case "ActiveZone":
					s.ActiveChannel = AeAttr(e, "channel");
					s.ActiveZone = AeAttr(e, "zone");
					break;
				case "CalibrationPoint":
					AE_CalibrationPoint point = default;
					for (int i = 0; i < s_aePointAttrs.Length; i++)
					{
						((int*)&point)[i] = AeAttr(e, s_aePointAttrs[i]);
					}
					s.Points.Add(point);
					break;
				}
			}
		}
		catch (Exception e) when (e is FormatException || e is OverflowException)
		{
			return null;
		}
		return s;
	}

	/// <summary>Appends an element with the given name/value attribute pairs.</summary>
	private static XmlElement AeElement(XmlNode parent, string name, params object[] attributes)
	{
		XmlElement e = (parent.OwnerDocument ?? (XmlDocument)parent).CreateElement(name);
		for (int i = 0; i + 1 < attributes.Length; i += 2)
		{
			e.SetAttribute((string)attributes[i], Convert.ToString(attributes[i + 1], CultureInfo.InvariantCulture));
		}
		parent.AppendChild(e);
		return e;
	}

	// Config

	internal static AE_Status ae_config_init(_ae_config** config, AE_Bool a, AE_Bool b, AE_Bool c) => AeInit((int*)config, new AeConfigState());

	internal static void ae_config_finish(_ae_config** config) => AeFinish((int*)config);

	internal static AE_Status ae_config_reset(_ae_config* config)
	{
		AeState(config).Replace(new AeConfigState());
		return AE_Status.AE_SUCCESS;
	}

	internal static void ae_config_clear_change_flags(_ae_config* config) => AeState(config).Changed = false;

	internal static AE_Bool ae_config_has_changes(_ae_config* config) => AeState(config).Changed ? AE_Bool.AE_TRUE : AE_Bool.AE_FALSE;

	internal static AE_Status ae_config_read_file(_ae_config* config, sbyte* path)
	{
		string text;
		try
		{
			text = File.ReadAllText(ManagedString(path), Encoding.UTF8);
		}
		catch (Exception e) when (AeIsFileError(e))
		{
			return AE_Status.AE_ERR_FILE;
		}
		XmlElement root = AeLoadXml(text, "ActiveAlertConfig");
		AeConfigState loaded = root == null ? null : AeParseConfig(root);
		if (loaded == null)
		{
			return AE_Status.AE_ERR_PARSE;
		}
		AeState(config).Replace(loaded);
		return AE_Status.AE_SUCCESS;
	}

	internal static AE_Status ae_config_write_file(_ae_config* config, sbyte* path)
	{
		AeConfigState s = AeState(config);
		XmlDocument doc = new XmlDocument();
		XmlElement root = AeElement(doc, "ActiveAlertConfig", "defaultProductType", s.DefaultProductType);
		foreach (AeChannel c in s.Channels)
		{
			XmlElement e = AeElement(root, "Channel", "id", c.Id, "valid", c.Valid ? 1 : 0, "selected", c.Selected ? 1 : 0,
				"productType", c.ProductType, "width", c.Width, "height", c.Height);
			foreach (int zone in c.Zones)
			{
				AeElement(e, "Zone", "id", ((_ae_Zone*)zone)->id);
			}
		}
		if (s.ActiveChannel != -1 || s.ActiveZone != -1)
		{
			AeElement(root, "ActiveZone", "channel", s.ActiveChannel, "zone", s.ActiveZone);
		}
		foreach (AE_CalibrationPoint p in s.Points)
		{
			XmlElement e = AeElement(root, "CalibrationPoint");
			for (int i = 0; i < s_aePointAttrs.Length; i++)
			{
				e.SetAttribute(s_aePointAttrs[i], ((int*)&p)[i].ToString(CultureInfo.InvariantCulture));
			}
		}
		try
		{
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, IndentChars = "\t", Encoding = new UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(ManagedString(path), settings))
			{
				doc.Save(writer);
			}
		}
		catch (Exception e) when (AeIsFileError(e))
		{
			return AE_Status.AE_ERR_FILE;
		}
		return AE_Status.AE_SUCCESS;
	}

	internal static int ae_config_get_num_channels(_ae_config* config) => AeState(config).Channels.Count;

	internal static int ae_config_map_index_to_channelId(_ae_config* config, int index)
	{
		AeChannel c = AeChannelAt(config, index);
		return c.Valid ? c.Id : -1;
	}

	internal static int ae_config_get_channel_product_type(_ae_config* config, int index) => AeChannelAt(config, index).ProductType;

	internal static int ae_config_get_num_valid_channels(_ae_config* config) => AeState(config).Channels.FindAll(c => c.Valid).Count;

	internal static int ae_config_get_num_selected_channels(_ae_config* config) => AeState(config).Channels.FindAll(c => c.Selected).Count;

	internal static int ae_config_get_default_product_type(_ae_config* config) => AeState(config).DefaultProductType;

	internal static int ae_config_get_num_zones(_ae_config* config, int channelId) => AeChannelById(config, channelId).Zones.Count;

	internal static _ae_Zone* ae_config_get_at_zone(_ae_config* config, int channelId, int index) => (_ae_Zone*)AeChannelById(config, channelId).Zones[index];

	internal static int ae_zone_get_id(_ae_Zone* zone) => zone->id;

	internal static AE_Status ae_config_set_active_zone(_ae_config* config, int channelId, int zoneId)
	{
		AeConfigState s = AeState(config);
		AeChannel c = AeChannelById(config, channelId);
		if (c == null || !c.Zones.Exists(z => ((_ae_Zone*)z)->id == zoneId))
		{
			return AE_Status.AE_ERR_NOT_FOUND;
		}
		s.ActiveChannel = channelId;
		s.ActiveZone = zoneId;
		s.Changed = true;
		return AE_Status.AE_SUCCESS;
	}

	internal static int ae_config_get_num_calibration_points(_ae_config* config) => AeState(config).Points.Count;

	internal static AE_Status ae_config_get_calibration_point(_ae_config* config, int index, AE_CalibrationPoint* point)
	{
		*point = AeState(config).Points[index];
		return AE_Status.AE_SUCCESS;
	}

	internal static void ae_config_clear_calibration_points(_ae_config* config)
	{
		AeConfigState s = AeState(config);
		s.Points.Clear();
		s.Changed = true;
	}

	internal static AE_Status ae_config_add_calibration_point(_ae_config* config, AE_CalibrationPoint* point)
	{
		AeConfigState s = AeState(config);
		s.Points.Add(*point);
		s.Changed = true;
		return AE_Status.AE_SUCCESS;
	}

	/// <summary>The camera stand-in: a blank frame of the channel's size, made once per position.</summary>
	internal static AE_Image* ae_camera_get_frame(_ae_config* config, int index)
	{
		AeChannel c = AeChannelAt(config, index);
		if (c == null || !c.Valid)
		{
			return null;
		}
		if (c.Frame == 0)
		{
			long size = (long)c.Width * c.Height * 3;
			AE_Image* image = (AE_Image*)@new((uint)sizeof(AE_Image));
			image->width = c.Width;
			image->height = c.Height;
			image->data = (int)@new((uint)Math.Max(size, 1L));
			c.Frame = (int)image;
		}
		return (AE_Image*)c.Frame;
	}

	internal static AE_Status ae_config_send_request(_ae_config* config, AE_RequestType type)
	{
		AeConfigState s = AeState(config);
		if (type != AE_RequestType.AE_REQTYPE_SECURITY_REBOOT && !s.Running)
		{
			return AE_Status.AE_FAILURE;
		}
		// Shutdown stops the engine; reboot (re)starts it and clear leaves it running.
		s.Running = type != AE_RequestType.AE_REQTYPE_SECURITY_SHUTDOWN;
		return AE_Status.AE_SUCCESS;
	}

	// System config

	internal static AE_Status ae_system_config_init(_ae_system_config** config) => AeInit((int*)config, new List<AeProperty>());

	internal static void ae_system_config_finish(_ae_system_config** config) => AeFinish((int*)config);

	internal static AE_Status ae_system_config_copy(_ae_system_config* destination, _ae_system_config* source)
	{
		List<AeProperty> dst = AeProps(destination), src = AeProps(source);
		List<AeProperty> copy = src.ConvertAll(p => new AeProperty { Name = p.Name, Value = p.Value });
		dst.Clear();
		dst.AddRange(copy);
		return AE_Status.AE_SUCCESS;
	}

	internal static int ae_system_config_get_num_properties(_ae_system_config* config) => AeProps(config).Count;

	internal static sbyte* ae_system_config_get_property_name(_ae_system_config* config, int index)
	{
		AeProperty p = AeProps(config)[index];
		return AeCached(ref p.NativeName, p.Name);
	}

	internal static sbyte* ae_system_config_get_property_value(_ae_system_config* config, int index)
	{
		AeProperty p = AeProps(config)[index];
		return AeCached(ref p.NativeValue, p.Value);
	}

	/// <summary>Sets each child element of the root as a property; nothing changes on a parse error.</summary>
	private static AE_Status AeParseProperties(sbyte* xml, int length, _ae_system_config* config, string rootName)
	{
		List<AeProperty> list = AeProps(config);
		XmlElement root = AeLoadXml(new string(xml, 0, length, Encoding.UTF8), rootName);
		if (root == null)
		{
			return AE_Status.AE_ERR_PARSE;
		}
		foreach (XmlNode node in root.ChildNodes)
		{
			if (node is XmlElement e)
			{
				AeProperty p = list.Find(x => x.Name == e.Name);
				if (p == null)
				{
					list.Add(new AeProperty { Name = e.Name, Value = e.InnerText });
				}
				else
				{
					p.Value = e.InnerText;
					p.NativeValue = 0;
				}
			}
		}
		return AE_Status.AE_SUCCESS;
	}

	internal static AE_Status ae_xml_parse_database_properties(sbyte* xml, int length, _ae_system_config* config, void* a, void* b, void* c)
	{
		return AeParseProperties(xml, length, config, "DatabaseProperties");
	}

	internal static AE_Status ae_xml_parse_fusion_admin_info(sbyte* xml, int length, _ae_system_config* config, void* a, void* b)
	{
		return AeParseProperties(xml, length, config, "FusionAdminInfo");
	}

	// Others

	internal static sbyte* ae_get_gui_message(AE_GuiMessage id, AE_Bool unicode) => AeCached(ref s_aeGuiMessages[(int)id], s_aeGuiTexts[(int)id]);

	internal static void ae_sleep(int ms) => Thread.Sleep(ms);

	// The program starts no error logger: it registers none (null) and finishes its unstarted one.
	internal static void ae_register_error_logger(AE_ErrorLogger* logger)
	{
	}

	internal static void ae_error_logger_finish(AE_ErrorLogger* logger)
	{
	}

	internal static sbyte* ae_string_get_charptr(AE_String* s) => s->text == 0 ? AeEmpty() : (sbyte*)s->text;

	internal static AE_Bool ae_is_simulate_live_video_from_file_allowed_for_product(int productType)
	{
		return s_aeProducts.TryGetValue(productType, out bool allowed) && allowed ? AE_Bool.AE_TRUE : AE_Bool.AE_FALSE;
	}
}
