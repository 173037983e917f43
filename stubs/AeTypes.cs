// Replacement of the AE library's types (the engine the front end configures). The native
// objects hold a GCHandle to their managed state; see Ae.cs.
internal enum AE_Bool { AE_FALSE, AE_TRUE }
internal enum AE_Status { AE_SUCCESS, AE_FAILURE, AE_ERR_PARAM, AE_ERR_FILE, AE_ERR_PARSE, AE_ERR_NOT_FOUND }
internal enum AE_RequestType { AE_REQTYPE_NONE, AE_REQTYPE_SECURITY_SHUTDOWN, AE_REQTYPE_SECURITY_REBOOT, AE_REQTYPE_SECURITY_CLEAR }
internal enum AE_VideoInputType
{
	AE_VIDEO_INPUT_CAMERA, AE_VIDEO_INPUT_FILE, AE_VIDEO_INPUT_SIMULATE_LIVE_FILE, AE_VIDEO_INPUT_JPEGSLIDESHOW,
	AE_VIDEO_INPUT_SIMULATE_JPEGSLIDESHOW, AE_VIDEO_INPUT_PNGSLIDESHOW, AE_VIDEO_INPUT_SIMULATE_PNGSLIDESHOW,
	AE_VIDEO_INPUT_NoVideo, AE_VIDEO_INPUT_IP
}
internal enum AE_GuiMessage
{
	AE_GUI_MSG_TAB_VIDEO_SETUP, AE_GUI_MSG_TAB_SYSTEM_SETUP, AE_GUI_MSG_TAB_EXTRA, AE_GUI_MSG_TAB_MULTIVIEW_CALIBRATION,
	AE_GUI_MSG_CONFIRM_DISCARD, AE_GUI_UNABLE_READ_XML_DB_CONFIG, AE_GUI_UNABLE_READ_XML_FUSION_ADMIN,
	AE_GUI_MSG_REQUEST_FAILED, AE_GUI_MSG_CALIBRATION_POINT_COUNT, AE_GUI_MSG_CALIBRATION_PICKING
}

internal struct _ae_config { public int handle; }
internal struct _ae_system_config { public int handle; }
internal struct _ae_Zone { public int id; }
internal struct AE_String { public int text; }
internal struct AE_ErrorLogger { public int handle; }
internal struct AE_Image { public int width, height, data; }
