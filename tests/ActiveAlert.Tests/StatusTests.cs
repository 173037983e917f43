/*
 * Checks how status and error text reach the screen: a direct call prints at once, while posted
 * text and errors print only when Run pumps the queue. Nothing prints while alerting is not
 * running. A window size is posted once per new size, until a reset allows the same size again.
 */
using Xunit;

/// <summary>Status and error text, the window size.</summary>
public unsafe class StatusTests
{
	[Fact]
	public void StatusTextDirectOrPostedAndErrorTextShown()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		Module1.AppShowStatusText(app, CStatusBarEx.enumPane.PANE_FILE, Module1.NativeString("now"), true);
		Assert.Equal("status 1: now", Program.Last("status"));
		// The posted status and the error wait in the queue, so the last status line is still
		// "now" until Run.
		Module1.AppShowStatusText(app, CStatusBarEx.enumPane.PANE_MESSAGE, Module1.NativeString("later"), false);
		Module1.AppShowErrorText(app, Module1.NativeString("failed"));
		Assert.Equal("status 1: now", Program.Last("status"));
		string screen = Program.Run(app, "");
		Assert.Contains("status 0: later", screen);
		Assert.Contains("message: failed", screen);
	}

	[Fact]
	public void TextIsDroppedWhenAlertingIsNotRunning()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		// With m_activeAlertRunning at 0, direct, posted and error text are all dropped.
		app->m_activeAlertRunning = 0;
		Module1.AppShowStatusText(app, CStatusBarEx.enumPane.PANE_FILE, Module1.NativeString("now"), true);
		Module1.AppShowStatusText(app, CStatusBarEx.enumPane.PANE_FILE, Module1.NativeString("later"), false);
		Module1.AppShowErrorText(app, Module1.NativeString("failed"));
		string screen = Program.Run(app, "");
		Assert.DoesNotContain("status", screen);
		Assert.DoesNotContain("message", screen);
	}

	[Fact]
	public void StatusTextWithoutStringIsRejected()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		// A status message without a string pointer returns -1.
		Assert.Equal(-1, Module1.DlgOnStatusText(Program.Dlg(app), 0u, 0));
	}

	[Fact]
	public void SizeIsPostedOncePerNewSizeAndAgainAfterReset()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		Module1.AppSetWindowSize(app, 300, 200);
		// The repeated 300 x 200 posts nothing; after the reset, the same size posts again.
		Module1.AppSetWindowSize(app, 300, 200);
		string screen = Program.Run(app, "");
		Assert.Single(screen.Split('\n'), l => l.StartsWith("size "));
		Assert.Contains(": 300 x 200", screen);
		Module1.AppResetWindowSize(app);
		Module1.AppSetWindowSize(app, 300, 200);
		Assert.Contains(": 300 x 200", Program.Run(app, ""));
	}
}
