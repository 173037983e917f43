/*
 * Static tables that give each numeric resource id its dialog layout, menu or icon. The code that
 * creates dialogs looks these up by the same numbers it passes in, so an id here and the matching
 * id in the calling code must be changed together.
 */
using System.Collections.Generic;

/// <summary>
/// The program's resources in the form the window stand-in reads: dialog templates (only the
/// controls that the code binds or looks up), the main menu and the icon ids.
/// </summary>
internal static class Resources
{
	/// <summary>
	/// Ids must match their callers. AppInitInstance creates 102, and CreatePage gets 130, 131 and
	/// 132. The list controls 1010 and 1020 are the ids that VideoSetupDoDataExchange and
	/// SystemSetupDoDataExchange bind.
	/// </summary>
	internal static readonly DialogTemplate[] Dialogs =
	{
		new DialogTemplate { Id = 102, Caption = "ActiveAlert", Visible = true, Menu = 129, Width = 800, Height = 600, Controls = new[] { new ControlTemplate("tab", 1004) } },
		new DialogTemplate { Id = 130, Caption = "Video Setup", Controls = new[] { new ControlTemplate("list", 1010) } },
		new DialogTemplate { Id = 131, Caption = "System Setup", Controls = new[] { new ControlTemplate("list", 1020) } },
		new DialogTemplate { Id = 132, Caption = "Extra", Controls = new ControlTemplate[0] },
		new DialogTemplate
		{
			Id = 133, Caption = "Multiview Calibration", Controls = new[]
			{
				new ControlTemplate("listbox", 1462), new ControlTemplate("list", 11001), new ControlTemplate("static", 1448),
				new ControlTemplate("static", 1447), new ControlTemplate("button", 1435, "Add point"),
				new ControlTemplate("button", 1436, "Save"), new ControlTemplate("button", 1437, "Reset"),
			}
		},
	};

	internal static readonly MenuTemplate[] Menus =
	{
		new MenuTemplate
		{
			// 129 is the menu that template 102 names in its Menu field. Each item pairs a command
			// id with its label.
			Id = 129, Items = new[]
			{
				Item(32771, "Command A"), Item(32772, "Command B"), Item(32773, "Command C"),
				Item(32774, "Stop alerting and update the tabs"), Item(32775, "Reload the config"),
				Item(32776, "Stop alerting"), Item(32777, "Command G"), Item(32778, "Discard changes..."),
				Item(32779, "Toggle option"),
			}
		},
	};

	internal static readonly int[] Icons = { 128 };

	/// <summary>
	/// Builds one menu entry as a pair of command id and label text.
	/// </summary>
	private static KeyValuePair<int, string> Item(int id, string text) => new KeyValuePair<int, string>(id, text);
}
