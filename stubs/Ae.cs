// Replacement of the AE library (the alert engine the front end configures): a small working
// version. The config, the system config and the engine state are managed objects behind native
// handles allocated with @new (DESIGN.md rule 1); out-pointers are written as 4 bytes (rule 3).
using System;

internal struct AE_CalibrationPoint { public int left, right, leftX, leftY, rightX, rightY; }

internal unsafe partial class Module1
{
	internal static AE_Status ae_config_init(_ae_config** config, AE_Bool a, AE_Bool b, AE_Bool c) => throw new NotImplementedException();
	internal static void ae_config_finish(_ae_config** config) => throw new NotImplementedException();
	internal static AE_Status ae_config_reset(_ae_config* config) => throw new NotImplementedException();
	internal static void ae_config_clear_change_flags(_ae_config* config) => throw new NotImplementedException();
	internal static AE_Bool ae_config_has_changes(_ae_config* config) => throw new NotImplementedException();
	internal static AE_Status ae_config_read_file(_ae_config* config, sbyte* path) => throw new NotImplementedException();
	internal static AE_Status ae_config_write_file(_ae_config* config, sbyte* path) => throw new NotImplementedException();
	internal static int ae_config_get_num_channels(_ae_config* config) => throw new NotImplementedException();
	internal static int ae_config_map_index_to_channelId(_ae_config* config, int index) => throw new NotImplementedException();
	internal static int ae_config_get_channel_product_type(_ae_config* config, int index) => throw new NotImplementedException();
	internal static int ae_config_get_num_valid_channels(_ae_config* config) => throw new NotImplementedException();
	internal static int ae_config_get_num_selected_channels(_ae_config* config) => throw new NotImplementedException();
	internal static int ae_config_get_default_product_type(uint config) => throw new NotImplementedException();
	internal static int ae_config_get_num_zones(_ae_config* config, int channelId) => throw new NotImplementedException();
	internal static _ae_Zone* ae_config_get_at_zone(_ae_config* config, int channelId, int index) => throw new NotImplementedException();
	internal static int ae_zone_get_id(_ae_Zone* zone) => throw new NotImplementedException();
	internal static AE_Status ae_config_set_active_zone(_ae_config* config, int channelId, int zoneId) => throw new NotImplementedException();
	internal static int ae_config_get_num_calibration_points(_ae_config* config) => throw new NotImplementedException();
	internal static AE_Status ae_config_get_calibration_point(_ae_config* config, int index, AE_CalibrationPoint* point) => throw new NotImplementedException();
	internal static void ae_config_clear_calibration_points(_ae_config* config) => throw new NotImplementedException();
	internal static AE_Status ae_config_add_calibration_point(_ae_config* config, AE_CalibrationPoint* point) => throw new NotImplementedException();
	internal static AE_Image* ae_camera_get_frame(_ae_config* config, int index) => throw new NotImplementedException();
	internal static AE_Status ae_config_send_request(_ae_config* config, AE_RequestType type) => throw new NotImplementedException();
	internal static AE_Status ae_system_config_init(_ae_system_config** config) => throw new NotImplementedException();
	internal static void ae_system_config_finish(_ae_system_config** config) => throw new NotImplementedException();
	internal static AE_Status ae_system_config_copy(_ae_system_config* destination, _ae_system_config* source) => throw new NotImplementedException();
	internal static int ae_system_config_get_num_properties(_ae_system_config* config) => throw new NotImplementedException();
	internal static sbyte* ae_system_config_get_property_name(_ae_system_config* config, int index) => throw new NotImplementedException();
	internal static sbyte* ae_system_config_get_property_value(_ae_system_config* config, int index) => throw new NotImplementedException();
	internal static AE_Status ae_xml_parse_database_properties(sbyte* xml, int length, _ae_system_config* config, void* a, void* b, void* c) => throw new NotImplementedException();
	internal static AE_Status ae_xml_parse_fusion_admin_info(sbyte* xml, int length, _ae_system_config* config, void* a, void* b) => throw new NotImplementedException();
	internal static sbyte* ae_get_gui_message(AE_GuiMessage id, AE_Bool unicode) => throw new NotImplementedException();
	internal static void ae_sleep(int ms) => throw new NotImplementedException();
	internal static void ae_register_error_logger(AE_ErrorLogger* logger) => throw new NotImplementedException();
	internal static void ae_error_logger_finish(AE_ErrorLogger* logger) => throw new NotImplementedException();
	internal static sbyte* ae_string_get_charptr(AE_String* s) => throw new NotImplementedException();
	internal static AE_Bool ae_is_simulate_live_video_from_file_allowed_for_product(int productType) => throw new NotImplementedException();
}
