/*
 * Central key names for popup and infoline texts; each value is identical to its field's name. The
 * fields are static but not readonly or const, so they can be reassigned at run time.
 */
namespace Assets.Scripts
{
	public static class Strings
	{
		#region Generic Popups

		public static string DoubleUp = "DoubleUp";
		public static string PopupErrorHeader = "PopupErrorHeader";
		public static string PopupErrorMessage = "PopupErrorMessage";

		public static string PopupErrorReasonInternetConnection = "PopupErrorReasonInternetConnection";
		public static string PopupErrorReasonDisconnected = "PopupErrorReasonDisconnected";
		public static string PopupErrorReasonTimeout = "PopupErrorReasonTimeout";
		public static string PopupReconnectMessage = "PopupReconnectMessage";
		public static string PopupInfoHeader = "PopupInfoHeader";


		#endregion

		#region Infoline Messages

		public static string PegasusInfo = "PegasusInfo";
		public static string Processing = "Processing";
		public static string InfoLine = "InfoLine";

		public static string InfoLineWin = "InfoLineWin";
		public static string JackpotHeader = "JackpotHeader";


		#endregion
	}
}
