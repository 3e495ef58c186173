#pragma warning disable 1591
[assembly: global::Android.Runtime.ResourceDesignerAttribute("DortaVanCliente.Droid.Resource", IsApplication=true)]

namespace DortaVanCliente.Droid {
	
	
	/// <summary>Recurso de clase de aplicación.</summary>
	public partial class Resource {
		
		public class Color {
			
			public const int material_blue_500 = 2131034112;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			public const int standard_105 = 2131099648;
			
			public const int standard_55 = 2131099649;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public const int back = 2131165184;
			
			public const int back_arrow_wh = 2131165185;
			
			public const int botonRecibo = 2131165186;
			
			public const int botonReciboB = 2131165187;
			
			public const int ic_alert_error = 2131165188;
			
			public const int ic_alert_success = 2131165189;
			
			public const int ic_documenttoapproved = 2131165190;
			
			public const int ic_documenttonotapproved = 2131165191;
			
			public const int ic_flash_off = 2131165192;
			
			public const int ic_flash_on = 2131165193;
			
			public const int ic_new_star_off = 2131165194;
			
			public const int ic_new_star_on = 2131165195;
			
			public const int icon_current_location_green = 2131165196;
			
			public const int icon_current_location_red = 2131165197;
			
			public const int logo = 2131165198;
			
			public const int logo_app_180x120 = 2131165199;
			
			public const int spinner_dropdown_dortavan = 2131165200;
			
			public const int spinner_ubicacion_seleccionada = 2131165201;
			
			public const int user_default_avatar = 2131165202;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int bg_fab_menu = 2131230720;
			
			public const int btnAgregarUbicacion = 2131230721;
			
			public const int btnCalifNo = 2131230722;
			
			public const int btnCalifSi = 2131230723;
			
			public const int btnCancelarServicio = 2131231050;
			
			public const int btnCancelarSolicitud = 2131231051;
			
			public const int btnGuardarTarjeta = 2131231000;
			
			public const int btnGuardarUbicacion = 2131231001;
			
			public const int btnIrEditarContrasena = 2131230724;
			
			public const int btnIrEditarPerfil = 2131230725;
			
			public const int btnLoginSocialIrLogin = 2131230726;
			
			public const int btnLoginSocialIrRegistro = 2131230727;
			
			public const int btnMenuCerrarSesion = 2131231052;
			
			public const int btnMenuConductorPreferido = 2131231053;
			
			public const int btnMenuConfiguracion = 2131231054;
			
			public const int btnMenuFormasPago = 2131231055;
			
			public const int btnMenuMisViajes = 2131231056;
			
			public const int btnMenuTerminos = 2131231057;
			
			public const int btnMisUbicaciones = 2131231058;
			
			public const int btnScanner = 2131231059;
			
			public const int btnSolicitar = 2131231060;
			
			public const int btn_cancel = 2131230728;
			
			public const int btn_ok = 2131230729;
			
			public const int buscarDriver = 2131230730;
			
			public const int buttonCambiarFoto = 2131230950;
			
			public const int buttonCancelar = 2131230731;
			
			public const int buttonConfirmarCodigo = 2131230732;
			
			public const int buttonContinue = 2131230733;
			
			public const int buttonEnviar = 2131230734;
			
			public const int buttonEnviarCodigo = 2131230735;
			
			public const int buttonFlashScannerConductorSeguridad = 2131230736;
			
			public const int buttonGuardarContrasena = 2131230951;
			
			public const int buttonGuardarPerfil = 2131230952;
			
			public const int buttonGuardarRecibo = 2131230737;
			
			public const int buttonIrLogin = 2131230738;
			
			public const int buttonLogin = 2131230953;
			
			public const int buttonOK = 2131230739;
			
			public const int buttonOlvideContrasena = 2131230954;
			
			public const int buttonRecuperarContrasena = 2131231073;
			
			public const int buttonReenviarCodigo = 2131230740;
			
			public const int checkBoxCalifNo = 2131230741;
			
			public const int checkBoxCalifSi = 2131230742;
			
			public const int coordinator_layout = 2131230743;
			
			public const int edTelefono = 2131230744;
			
			public const int editTextCelular = 2131230745;
			
			public const int editTextCodigo1 = 2131230746;
			
			public const int editTextCodigo2 = 2131230747;
			
			public const int editTextCodigo3 = 2131230748;
			
			public const int editTextCodigo4 = 2131230749;
			
			public const int editTextComentario = 2131230750;
			
			public const int editTextCorreo = 2131230751;
			
			public const int editTextLoginCorreo = 2131230955;
			
			public const int editTextLoginPassword = 2131230956;
			
			public const int editTextPasswordActual = 2131230957;
			
			public const int editTextPasswordConfirmar = 2131230958;
			
			public const int editTextPasswordNueva = 2131230959;
			
			public const int editTextPerfilCorreo = 2131230960;
			
			public const int editTextPerfilMaterno = 2131230961;
			
			public const int editTextPerfilNombre = 2131230962;
			
			public const int editTextPerfilPaterno = 2131230963;
			
			public const int editTextPerfilTelefono = 2131230964;
			
			public const int empty_recycler_view = 2131230752;
			
			public const int empty_recyclerview = 2131230753;
			
			public const int empty_view = 2131230754;
			
			public const int etCodigoPostalTarjeta = 2131231002;
			
			public const int etCvvTarjeta = 2131231003;
			
			public const int etDireccionDestino = 2131231061;
			
			public const int etDireccionInicio = 2131231062;
			
			public const int etDireccionUbicacion = 2131231004;
			
			public const int etFechaTarjeta = 2131231005;
			
			public const int etNombreTarjeta = 2131231006;
			
			public const int etNumeroTarjeta = 2131231007;
			
			public const int etTituloUbicacion = 2131231008;
			
			public const int fab_main = 2131230755;
			
			public const int fab_qr = 2131230756;
			
			public const int fab_user = 2131230757;
			
			public const int fl_container = 2131230758;
			
			public const int frameProgressBarHolder = 2131230759;
			
			public const int frame_loading = 2131230760;
			
			public const int frame_row_mis_viajes_container = 2131230761;
			
			public const int imageViewCamera = 2131230762;
			
			public const int imageViewFotoUsuario = 2131230763;
			
			public const int imageViewGallery = 2131230764;
			
			public const int imageViewStar1Recibo = 2131230765;
			
			public const int imageViewStar2Recibo = 2131230766;
			
			public const int imageViewStar3Recibo = 2131230767;
			
			public const int imageViewStar4Recibo = 2131230768;
			
			public const int imageViewStar5Recibo = 2131230769;
			
			public const int imageViewUserRecibo = 2131230770;
			
			public const int img_detalle_conductor = 2131230771;
			
			public const int imv_agregarConductorPreferido = 2131230772;
			
			public const int imv_cerrar = 2131230773;
			
			public const int imv_eliminarConductorPreferido = 2131230774;
			
			public const int info_text_desc = 2131230775;
			
			public const int ivEditarDireccion = 2131230776;
			
			public const int ivEliminarDireccion = 2131230777;
			
			public const int iv_celular = 2131230778;
			
			public const int iv_conductorDocumentoEstatus = 2131230779;
			
			public const int iv_documentacion = 2131230780;
			
			public const int iv_documentos = 2131230781;
			
			public const int iv_irAgregarTarjeta = 2131230782;
			
			public const int ivaUsuarioFoto = 2131230783;
			
			public const int iva_conductor = 2131230784;
			
			public const int iva_foto_conductor = 2131230785;
			
			public const int linearLayoutCelular = 2131230786;
			
			public const int linearLayoutCodigo = 2131230787;
			
			public const int linearLayoutComentarios = 2131230788;
			
			public const int linearLayoutConfirmarPassword = 2131230789;
			
			public const int linearLayoutTipoQueja = 2131230790;
			
			public const int linearlayoutCodigoSeguridad = 2131230791;
			
			public const int linearlayoutFormulario = 2131230792;
			
			public const int llBuscando = 2131231063;
			
			public const int llConductor = 2131231064;
			
			public const int llEstimacion = 2131231065;
			
			public const int llMenu = 2131231066;
			
			public const int llSolicitud = 2131231067;
			
			public const int ll_celular = 2131230793;
			
			public const int ll_docs = 2131230794;
			
			public const int ll_tipo = 2131230795;
			
			public const int map_fragment_home = 2131231068;
			
			public const int map_fragment_mis_viajes_det = 2131230796;
			
			public const int mis_viajes_detalle_conductor_nombre = 2131230797;
			
			public const int mis_viajes_detalle_conductor_telefono = 2131230798;
			
			public const int mis_viajes_detalle_fecha_servicio = 2131230799;
			
			public const int mis_viajes_detalle_horas_servicio = 2131230800;
			
			public const int mis_viajes_detalle_servicio_costo = 2131230801;
			
			public const int mis_viajes_detalle_servicio_km_recorridos = 2131230802;
			
			public const int mis_viajes_detalle_servicio_tiempo = 2131230803;
			
			public const int mis_viajes_detalle_servicio_tiempo_costo = 2131230804;
			
			public const int mis_viajes_detalle_servicio_tiempo_excedente = 2131230805;
			
			public const int mis_viajes_detalle_servicio_tiempo_excedente_costo = 2131230806;
			
			public const int mis_viajes_detalle_ubicacion_destino = 2131230807;
			
			public const int mis_viajes_detalle_ubicacion_inicio = 2131230808;
			
			public const int mis_viajes_detalle_vehiculo_marca_modelo = 2131230809;
			
			public const int mis_viajes_detalle_vehiculo_placas = 2131230810;
			
			public const int progressBarHolder = 2131230811;
			
			public const int progress_bar_holder = 2131230812;
			
			public const int progressbarLayout = 2131230813;
			
			public const int recientesListView = 2131230814;
			
			public const int recyclerView = 2131230815;
			
			public const int recyclerViewConductorPreferido = 2131230816;
			
			public const int recyclerViewSelectConductorPreferido = 2131230817;
			
			public const int recycler_view = 2131230818;
			
			public const int row_mis_viajes_fecha_fin_view = 2131230819;
			
			public const int row_mis_viajes_fecha_view = 2131230820;
			
			public const int row_mis_viajes_total_tarifa_view = 2131230821;
			
			public const int row_mis_viajes_vehiculo_view = 2131230822;
			
			public const int rvDocumentos = 2131231069;
			
			public const int scanner = 2131230823;
			
			public const int scannerOverlay = 2131230824;
			
			public const int spDestino = 2131231070;
			
			public const int sp_conductores_preferido = 2131230825;
			
			public const int spinnerCargando = 2131230826;
			
			public const int spinnerDireccion = 2131230827;
			
			public const int spinnerTipoQueja = 2131230828;
			
			public const int textViewAddressFromRecibo = 2131230829;
			
			public const int textViewAddressToRecibo = 2131230830;
			
			public const int textViewApellidoMaterno = 2131230831;
			
			public const int textViewApellidoPaterno = 2131230832;
			
			public const int textViewCobroTiempoExcedenteTarifa = 2131230833;
			
			public const int textViewCobroTiempoExcedenteValueTarifa = 2131230834;
			
			public const int textViewCobroTiempoRealTarifa = 2131230835;
			
			public const int textViewCobroTiempoRealValueTarifa = 2131230836;
			
			public const int textViewCodigo1 = 2131230837;
			
			public const int textViewCodigo2 = 2131230838;
			
			public const int textViewCodigo3 = 2131230839;
			
			public const int textViewCodigo4 = 2131230840;
			
			public const int textViewComentarioLenghtRecibo = 2131230841;
			
			public const int textViewConfirmarPassword = 2131230842;
			
			public const int textViewEmail = 2131230843;
			
			public const int textViewEmail1 = 2131230844;
			
			public const int textViewInstruccionCodigoSeguridad = 2131230845;
			
			public const int textViewKmValueTarifa = 2131230846;
			
			public const int textViewNombre = 2131230847;
			
			public const int textViewNombreDriveRecibo = 2131230848;
			
			public const int textViewPassword = 2131230849;
			
			public const int textViewPassword1 = 2131230850;
			
			public const int textViewPhone = 2131230851;
			
			public const int textViewRegisterFB = 2131230852;
			
			public const int textViewTarifaTotalValue = 2131230853;
			
			public const int textViewTermAndConditions = 2131230854;
			
			public const int toolbar = 2131230855;
			
			public const int tvLoginLocationMessage = 2131230856;
			
			public const int tvTarifaEstimada = 2131231071;
			
			public const int tvTitle = 2131230857;
			
			public const int tvUbicacionDireccion = 2131230858;
			
			public const int tvUbicacionTitulo = 2131230859;
			
			public const int tvVehiculo = 2131231072;
			
			public const int tv_celular = 2131230860;
			
			public const int tv_conductorDocumentoEstatus = 2131230861;
			
			public const int tv_documentacion = 2131230862;
			
			public const int tv_documentos = 2131230863;
			
			public const int tv_inscripcion = 2131230864;
			
			public const int tv_noTarjetas = 2131230865;
			
			public const int tv_nombreConductor = 2131230866;
			
			public const int tv_numc = 2131230867;
			
			public const int tv_telefonoConductor = 2131230868;
			
			public const int tv_tiempoLlegada = 2131230869;
			
			public const int tv_tipo = 2131230870;
			
			public const int tv_tipoFormaPago = 2131230871;
			
			public const int tv_tipo_conductor = 2131230872;
			
			public const int txtNombreUsuario = 2131230873;
			
			public const int txtTelefonoUsuario = 2131230874;
			
			public const int txv_tiempo = 2131230875;
			
			public const int ubicacionesListView = 2131230876;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			public const int activity_conductor_seguridad = 2131427328;
			
			public const int activity_home = 2131427390;
			
			public const int activity_login_home = 2131427370;
			
			public const int activity_login_social = 2131427329;
			
			public const int activity_mis_viajes = 2131427330;
			
			public const int activity_mis_viajes_detalle = 2131427331;
			
			public const int activity_recover_password = 2131427332;
			
			public const int activity_register = 2131427333;
			
			public const int activity_terminos_condiciones = 2131427334;
			
			public const int buscar_conductor_preferido_item = 2131427335;
			
			public const int conductor_documento_item_view = 2131427336;
			
			public const int conductor_preferido_agregar = 2131427337;
			
			public const int conductor_preferido_item = 2131427338;
			
			public const int conductor_preferido_layout = 2131427339;
			
			public const int conductor_preferido_lst_dialog = 2131427340;
			
			public const int conductor_preferido_select_item_view = 2131427341;
			
			public const int configuracion = 2131427342;
			
			public const int configuracion_ubicacion = 2131427343;
			
			public const int dialog_recibo_tarifa_view = 2131427344;
			
			public const int dialog_ubicaciones_view = 2131427345;
			
			public const int forma_pago_agregar = 2131427380;
			
			public const int forma_pago_card_item_view = 2131427346;
			
			public const int forma_pago_layout = 2131427347;
			
			public const int overlay_scanner_layout = 2131427348;
			
			public const int perfil_contrasena = 2131427371;
			
			public const int perfil_editar = 2131427372;
			
			public const int ubicacion_agregar = 2131427381;
			
			public const int view_row_mis_viajes = 2131427349;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Raw {
			
			public const int alert = 2131689472;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public class String {
			
			public const int abc_action_bar_home_description = 2131820544;
			
			public const int abc_action_bar_up_description = 2131820545;
			
			public const int abc_action_menu_overflow_description = 2131820546;
			
			public const int abc_action_mode_done = 2131820547;
			
			public const int abc_activity_chooser_view_see_all = 2131820548;
			
			public const int abc_activitychooserview_choose_application = 2131820549;
			
			public const int abc_capital_off = 2131820550;
			
			public const int abc_capital_on = 2131820551;
			
			public const int abc_menu_alt_shortcut_label = 2131820552;
			
			public const int abc_menu_ctrl_shortcut_label = 2131820553;
			
			public const int abc_menu_delete_shortcut_label = 2131820554;
			
			public const int abc_menu_enter_shortcut_label = 2131820555;
			
			public const int abc_menu_function_shortcut_label = 2131820556;
			
			public const int abc_menu_meta_shortcut_label = 2131820557;
			
			public const int abc_menu_shift_shortcut_label = 2131820558;
			
			public const int abc_menu_space_shortcut_label = 2131820559;
			
			public const int abc_menu_sym_shortcut_label = 2131820560;
			
			public const int abc_prepend_shortcut_label = 2131820561;
			
			public const int abc_search_hint = 2131820562;
			
			public const int abc_searchview_description_clear = 2131820563;
			
			public const int abc_searchview_description_query = 2131820564;
			
			public const int abc_searchview_description_search = 2131820565;
			
			public const int abc_searchview_description_submit = 2131820566;
			
			public const int abc_searchview_description_voice = 2131820567;
			
			public const int abc_shareactionprovider_share_with = 2131820568;
			
			public const int abc_shareactionprovider_share_with_application = 2131820569;
			
			public const int abc_toolbar_collapse_description = 2131820570;
			
			public const int action_settings = 2131820571;
			
			public const int app_name = 2131820572;
			
			public const int appbar_scrolling_view_behavior = 2131820573;
			
			public const int aviso_privacidad_label_contenido = 2131820574;
			
			public const int aviso_privacidad_label_titulo = 2131820575;
			
			public const int aviso_scanner_qr_no_permiso = 2131820576;
			
			public const int bottom_sheet_behavior = 2131820577;
			
			public const int bottomsheet_action_expand_halfway = 2131820578;
			
			public const int buscar_conductor_textview_descripcion = 2131820579;
			
			public const int buscar_conductor_textview_titulo = 2131820580;
			
			public const int button_accept = 2131820581;
			
			public const int button_cancel = 2131820582;
			
			public const int button_confirmar = 2131820583;
			
			public const int button_guardar = 2131820584;
			
			public const int cancel = 2131820858;
			
			public const int character_counter_content_description = 2131820585;
			
			public const int character_counter_overflowed_content_description = 2131820586;
			
			public const int character_counter_pattern = 2131820587;
			
			public const int chip_text = 2131820588;
			
			public const int clear_text_end_icon_content_description = 2131820589;
			
			public const int coincide_email = 2131820859;
			
			public const int coincide_password = 2131820860;
			
			public const int com_facebook_device_auth_instructions = 2131820590;
			
			public const int com_facebook_image_download_unknown_error = 2131820591;
			
			public const int com_facebook_internet_permission_error_message = 2131820592;
			
			public const int com_facebook_internet_permission_error_title = 2131820593;
			
			public const int com_facebook_like_button_liked = 2131820594;
			
			public const int com_facebook_like_button_not_liked = 2131820595;
			
			public const int com_facebook_loading = 2131820596;
			
			public const int com_facebook_loginview_cancel_action = 2131820597;
			
			public const int com_facebook_loginview_log_in_button = 2131820598;
			
			public const int com_facebook_loginview_log_in_button_continue = 2131820599;
			
			public const int com_facebook_loginview_log_in_button_long = 2131820600;
			
			public const int com_facebook_loginview_log_out_action = 2131820601;
			
			public const int com_facebook_loginview_log_out_button = 2131820602;
			
			public const int com_facebook_loginview_logged_in_as = 2131820603;
			
			public const int com_facebook_loginview_logged_in_using_facebook = 2131820604;
			
			public const int com_facebook_send_button_text = 2131820605;
			
			public const int com_facebook_share_button_text = 2131820606;
			
			public const int com_facebook_smart_device_instructions = 2131820607;
			
			public const int com_facebook_smart_device_instructions_or = 2131820608;
			
			public const int com_facebook_smart_login_confirmation_cancel = 2131820609;
			
			public const int com_facebook_smart_login_confirmation_continue_as = 2131820610;
			
			public const int com_facebook_smart_login_confirmation_title = 2131820611;
			
			public const int com_facebook_tooltip_default = 2131820612;
			
			public const int common_google_play_services_enable_button = 2131820613;
			
			public const int common_google_play_services_enable_text = 2131820614;
			
			public const int common_google_play_services_enable_title = 2131820615;
			
			public const int common_google_play_services_install_button = 2131820616;
			
			public const int common_google_play_services_install_text = 2131820617;
			
			public const int common_google_play_services_install_title = 2131820618;
			
			public const int common_google_play_services_notification_channel_name = 2131820619;
			
			public const int common_google_play_services_notification_ticker = 2131820620;
			
			public const int common_google_play_services_unknown_issue = 2131820621;
			
			public const int common_google_play_services_unsupported_text = 2131820622;
			
			public const int common_google_play_services_update_button = 2131820623;
			
			public const int common_google_play_services_update_text = 2131820624;
			
			public const int common_google_play_services_update_title = 2131820625;
			
			public const int common_google_play_services_updating_text = 2131820626;
			
			public const int common_google_play_services_wear_update_text = 2131820627;
			
			public const int common_open_on_phone = 2131820628;
			
			public const int common_signin_button_text = 2131820629;
			
			public const int common_signin_button_text_long = 2131820630;
			
			public const int conductor_favorito_agregar_entry_telefono = 2131820631;
			
			public const int conductor_preferido_qr_view_title = 2131820861;
			
			public const int configuracion_button_agregar_ubicacion = 2131820632;
			
			public const int configuracion_button_editar_contrasena = 2131820633;
			
			public const int configuracion_button_editar_perfil = 2131820634;
			
			public const int configuracion_label_mis_ubicaciones = 2131820635;
			
			public const int configuracion_label_titulo = 2131820636;
			
			public const int copy_toast_msg = 2131820637;
			
			public const int default_web_client_id = 2131820638;
			
			public const int drawer_header_usuario = 2131820639;
			
			public const int drawer_item_aviso_privacidad = 2131820640;
			
			public const int drawer_item_ayuda = 2131820641;
			
			public const int drawer_item_cerrar_sesion = 2131820642;
			
			public const int drawer_item_conductor_preferido = 2131820643;
			
			public const int drawer_item_configuracion = 2131820644;
			
			public const int drawer_item_formas_pago = 2131820645;
			
			public const int drawer_item_inicio = 2131820646;
			
			public const int drawer_item_mis_viajes = 2131820647;
			
			public const int drawer_item_terminos_condiciones = 2131820648;
			
			public const int error_campo_obligatorio = 2131820649;
			
			public const int error_email_inigual = 2131820650;
			
			public const int error_formato_email = 2131820651;
			
			public const int error_formato_password = 2131820652;
			
			public const int error_formato_phone = 2131820653;
			
			public const int error_formato_solo_texto = 2131820654;
			
			public const int error_formato_tarjeta_invalido = 2131820655;
			
			public const int error_icon_content_description = 2131820656;
			
			public const int error_password_inigual = 2131820657;
			
			public const int error_vencimiento_tarjeta_invalido = 2131820658;
			
			public const int exposed_dropdown_menu_content_description = 2131820659;
			
			public const int fab_transformation_scrim_behavior = 2131820660;
			
			public const int fab_transformation_sheet_behavior = 2131820661;
			
			public const int facebook_app_id = 2131820662;
			
			public const int fallback_menu_item_copy_link = 2131820663;
			
			public const int fallback_menu_item_open_in_browser = 2131820664;
			
			public const int fallback_menu_item_share_link = 2131820665;
			
			public const int fb_cancelled = 2131820666;
			
			public const int fb_login_protocol_scheme = 2131820667;
			
			public const int fcm_fallback_notification_channel_label = 2131820668;
			
			public const int forma_pago_agregar_hint_codigo_postal = 2131820669;
			
			public const int forma_pago_agregar_hint_tarjeta_cvv = 2131820670;
			
			public const int forma_pago_agregar_hint_tarjeta_fecha = 2131820671;
			
			public const int forma_pago_agregar_hint_tarjeta_nobre = 2131820672;
			
			public const int forma_pago_agregar_hint_tarjeta_numero = 2131820673;
			
			public const int forma_pago_agregar_textview_pais = 2131820674;
			
			public const int forma_pago_agregar_textview_title = 2131820675;
			
			public const int forma_pago_textview_title = 2131820676;
			
			public const int forma_pago_title = 2131820862;
			
			public const int gcm_defaultSenderId = 2131820677;
			
			public const int google_api_key = 2131820678;
			
			public const int google_app_id = 2131820679;
			
			public const int google_crash_reporting_api_key = 2131820680;
			
			public const int google_storage_bucket = 2131820681;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131820682;
			
			public const int icon_content_description = 2131820683;
			
			public const int item_view_role_description = 2131820684;
			
			public const int label_scan_denied = 2131820863;
			
			public const int login_button_facebook = 2131820685;
			
			public const int login_button_recover_password = 2131820686;
			
			public const int login_button_register = 2131820687;
			
			public const int login_home_button_forgot_password = 2131820688;
			
			public const int login_home_button_login = 2131820689;
			
			public const int login_home_entry_email = 2131820690;
			
			public const int login_home_entry_password = 2131820691;
			
			public const int login_recover_password_button_confirmar_codigo = 2131820692;
			
			public const int login_recover_password_button_enviar_codigo = 2131820693;
			
			public const int login_recover_password_button_ir_login = 2131820694;
			
			public const int login_recover_password_button_reenviar_codigo = 2131820695;
			
			public const int login_recover_password_entry_email = 2131820696;
			
			public const int login_recover_password_hint_celular = 2131820697;
			
			public const int login_recover_password_label = 2131820698;
			
			public const int login_recover_password_textview_codigo_no_recibido = 2131820699;
			
			public const int login_recover_password_textview_contrasenia_enviada = 2131820700;
			
			public const int login_recover_password_textview_paso_1 = 2131820701;
			
			public const int login_recover_password_textview_paso_2 = 2131820702;
			
			public const int login_recover_password_textview_paso_3 = 2131820703;
			
			public const int login_recover_password_texview_subtitle_1 = 2131820704;
			
			public const int login_recover_password_texview_subtitle_2 = 2131820705;
			
			public const int login_recover_password_texview_title = 2131820706;
			
			public const int login_register_button_enviar_codigo = 2131820707;
			
			public const int login_register_button_reenviar_codigo = 2131820708;
			
			public const int login_register_button_register = 2131820709;
			
			public const int login_register_entry_codigo_seguridad = 2131820710;
			
			public const int login_register_entry_confirm_email = 2131820711;
			
			public const int login_register_entry_confirm_password = 2131820712;
			
			public const int login_register_entry_email = 2131820713;
			
			public const int login_register_entry_password = 2131820714;
			
			public const int login_register_entry_phone = 2131820715;
			
			public const int login_register_entry_user = 2131820716;
			
			public const int login_register_entry_user_last_name = 2131820717;
			
			public const int login_register_entry_user_last_surname = 2131820718;
			
			public const int login_register_label_accept_terms_and_condition = 2131820719;
			
			public const int login_register_label_terms_and_condition = 2131820720;
			
			public const int login_register_textview_codigo_no_recibido = 2131820721;
			
			public const int login_social_button_iniciar_sesion = 2131820722;
			
			public const int login_social_button_registrarse = 2131820723;
			
			public const int mapa_button_cancelar_servicio = 2131820724;
			
			public const int mapa_button_conductor_detalle = 2131820725;
			
			public const int mapa_button_conductor_llamar = 2131820726;
			
			public const int mapa_button_conductor_mensaje = 2131820727;
			
			public const int mapa_button_direccion_inicio = 2131820728;
			
			public const int mapa_button_scanner = 2131820729;
			
			public const int mapa_button_scanner2 = 2131820730;
			
			public const int mapa_entry_direccion_destino = 2131820731;
			
			public const int mapa_entry_direccion_inicio = 2131820732;
			
			public const int mapa_textview_aviso_excedente = 2131820733;
			
			public const int mapa_textview_conductor_doc_1 = 2131820734;
			
			public const int mapa_textview_conductor_doc_2 = 2131820735;
			
			public const int mapa_textview_conductor_doc_3 = 2131820736;
			
			public const int maps_google_api_key = 2131820864;
			
			public const int material_clock_display_divider = 2131820737;
			
			public const int material_clock_toggle_content_description = 2131820738;
			
			public const int material_hour_selection = 2131820739;
			
			public const int material_hour_suffix = 2131820740;
			
			public const int material_minute_selection = 2131820741;
			
			public const int material_minute_suffix = 2131820742;
			
			public const int material_motion_easing_accelerated = 2131820743;
			
			public const int material_motion_easing_decelerated = 2131820744;
			
			public const int material_motion_easing_emphasized = 2131820745;
			
			public const int material_motion_easing_linear = 2131820746;
			
			public const int material_motion_easing_standard = 2131820747;
			
			public const int material_slider_range_end = 2131820748;
			
			public const int material_slider_range_start = 2131820749;
			
			public const int material_timepicker_am = 2131820750;
			
			public const int material_timepicker_clock_mode_description = 2131820751;
			
			public const int material_timepicker_hour = 2131820752;
			
			public const int material_timepicker_minute = 2131820753;
			
			public const int material_timepicker_pm = 2131820754;
			
			public const int material_timepicker_select_time = 2131820755;
			
			public const int material_timepicker_text_input_mode_description = 2131820756;
			
			public const int messenger_send_button_text = 2131820757;
			
			public const int modal_conductor_preferido_boton_solicitar = 2131820758;
			
			public const int modal_conductor_preferido_boton_tradicional = 2131820759;
			
			public const int modal_conductor_preferido_textview_descripcion = 2131820760;
			
			public const int modal_conductor_preferido_textview_titulo = 2131820761;
			
			public const int modal_confirm_cancelar_servicio_desc = 2131820762;
			
			public const int modal_login_usuario_bloqueado_desc = 2131820763;
			
			public const int modal_qr_validado_textview_descripcion = 2131820764;
			
			public const int modal_qr_validado_textview_titulo = 2131820765;
			
			public const int mtrl_badge_numberless_content_description = 2131820766;
			
			public const int mtrl_chip_close_icon_content_description = 2131820767;
			
			public const int mtrl_exceed_max_badge_number_content_description = 2131820768;
			
			public const int mtrl_exceed_max_badge_number_suffix = 2131820769;
			
			public const int mtrl_picker_a11y_next_month = 2131820770;
			
			public const int mtrl_picker_a11y_prev_month = 2131820771;
			
			public const int mtrl_picker_announce_current_selection = 2131820772;
			
			public const int mtrl_picker_cancel = 2131820773;
			
			public const int mtrl_picker_confirm = 2131820774;
			
			public const int mtrl_picker_date_header_selected = 2131820775;
			
			public const int mtrl_picker_date_header_title = 2131820776;
			
			public const int mtrl_picker_date_header_unselected = 2131820777;
			
			public const int mtrl_picker_day_of_week_column_header = 2131820778;
			
			public const int mtrl_picker_invalid_format = 2131820779;
			
			public const int mtrl_picker_invalid_format_example = 2131820780;
			
			public const int mtrl_picker_invalid_format_use = 2131820781;
			
			public const int mtrl_picker_invalid_range = 2131820782;
			
			public const int mtrl_picker_navigate_to_year_description = 2131820783;
			
			public const int mtrl_picker_out_of_range = 2131820784;
			
			public const int mtrl_picker_range_header_only_end_selected = 2131820785;
			
			public const int mtrl_picker_range_header_only_start_selected = 2131820786;
			
			public const int mtrl_picker_range_header_selected = 2131820787;
			
			public const int mtrl_picker_range_header_title = 2131820788;
			
			public const int mtrl_picker_range_header_unselected = 2131820789;
			
			public const int mtrl_picker_save = 2131820790;
			
			public const int mtrl_picker_text_input_date_hint = 2131820791;
			
			public const int mtrl_picker_text_input_date_range_end_hint = 2131820792;
			
			public const int mtrl_picker_text_input_date_range_start_hint = 2131820793;
			
			public const int mtrl_picker_text_input_day_abbr = 2131820794;
			
			public const int mtrl_picker_text_input_month_abbr = 2131820795;
			
			public const int mtrl_picker_text_input_year_abbr = 2131820796;
			
			public const int mtrl_picker_toggle_to_calendar_input_mode = 2131820797;
			
			public const int mtrl_picker_toggle_to_day_selection = 2131820798;
			
			public const int mtrl_picker_toggle_to_text_input_mode = 2131820799;
			
			public const int mtrl_picker_toggle_to_year_selection = 2131820800;
			
			public const int password_toggle_content_description = 2131820801;
			
			public const int path_password_eye = 2131820802;
			
			public const int path_password_eye_mask_strike_through = 2131820803;
			
			public const int path_password_eye_mask_visible = 2131820804;
			
			public const int path_password_strike_through = 2131820805;
			
			public const int perfil_editar_button_cambiar_foto = 2131820806;
			
			public const int perfil_editar_button_guardar = 2131820807;
			
			public const int perfil_editar_label_apellido = 2131820808;
			
			public const int perfil_editar_label_apellido_materno = 2131820809;
			
			public const int perfil_editar_label_apellido_paterno = 2131820810;
			
			public const int perfil_editar_label_correo = 2131820811;
			
			public const int perfil_editar_label_nombre = 2131820812;
			
			public const int perfil_editar_label_telefono = 2131820813;
			
			public const int perfil_editar_pw_button_confirmar_pw = 2131820814;
			
			public const int perfil_editar_pw_button_guardar = 2131820815;
			
			public const int perfil_editar_pw_button_nueva_pw = 2131820816;
			
			public const int perfil_editar_pw_entry_actual_pw = 2131820817;
			
			public const int places_autocomplete_clear_button = 2131820818;
			
			public const int places_autocomplete_label = 2131820819;
			
			public const int places_autocomplete_no_results_for_query = 2131820820;
			
			public const int places_autocomplete_search_hint = 2131820821;
			
			public const int places_cancel = 2131820822;
			
			public const int places_powered_by_google = 2131820823;
			
			public const int places_search_error = 2131820824;
			
			public const int places_try_again = 2131820825;
			
			public const int project_id = 2131820826;
			
			public const int recibo_tarifa_edittext_comentario_hint = 2131820827;
			
			public const int recibo_tarifa_textview_calificar_titulo = 2131820828;
			
			public const int recibo_tarifa_textview_comentario_titulo = 2131820829;
			
			public const int recibo_tarifa_textview_tarifa_titulo = 2131820830;
			
			public const int recibo_tarifa_textview_titulo = 2131820831;
			
			public const int recycler_label_no_datos = 2131820832;
			
			public const int required_field = 2131820865;
			
			public const int scanner_conductor_agregar_textview_titulo = 2131820833;
			
			public const int scanner_seguridad_textview_consejo = 2131820834;
			
			public const int scanner_seguridad_textview_titulo = 2131820835;
			
			public const int search_menu_title = 2131820836;
			
			public const int status_bar_notification_info_overflow = 2131820837;
			
			public const int tarjeta_help_cvv = 2131820838;
			
			public const int tarjeta_help_expiracion = 2131820839;
			
			public const int terminos_condiciones_label_contenido = 2131820840;
			
			public const int terminos_condiciones_label_titulo = 2131820841;
			
			public const int text_efectivo = 2131820842;
			
			public const int text_proximamente = 2131820843;
			
			public const int text_tarjeta = 2131820844;
			
			public const int title_activity_mis_viajes = 2131820866;
			
			public const int title_activity_mis_viajes_detalle = 2131820867;
			
			public const int title_conductores_preferidos = 2131820868;
			
			public const int toast_celular_format = 2131820869;
			
			public const int toast_correo_format = 2131820870;
			
			public const int toast_correo_required = 2131820871;
			
			public const int toolbar_title_agregar_forma_pago = 2131820845;
			
			public const int toolbar_title_agregar_mi_ubicacion = 2131820846;
			
			public const int toolbar_title_aviso_privacidad = 2131820847;
			
			public const int toolbar_title_conductor_preferido = 2131820848;
			
			public const int toolbar_title_configuracion = 2131820849;
			
			public const int toolbar_title_editar_cuenta = 2131820850;
			
			public const int toolbar_title_forma_pago = 2131820851;
			
			public const int toolbar_title_mi_viaje_detalle = 2131820852;
			
			public const int toolbar_title_mis_viajes = 2131820853;
			
			public const int toolbar_title_terminos_condiciones = 2131820854;
			
			public const int ubicacion_entry_direccion = 2131820855;
			
			public const int ubicacion_entry_titulo_direccion = 2131820856;
			
			public const int valid_email = 2131820872;
			
			public const int valid_name = 2131820873;
			
			public const int valid_password = 2131820874;
			
			public const int valid_phone = 2131820875;
			
			public const int validacionMessage = 2131820876;
			
			public const int warning_logout_restart = 2131820857;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
