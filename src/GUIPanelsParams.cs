namespace TimeManagerEngine
{
    using System;

    /// <summary>
    /// Texts and callbacks handed to the shared confirm and message panels. The caller sets them
    /// just before showing the panel, and the panel reads them when it opens.
    /// </summary>
    public static class GUIPanelsParams
    {
        public static string confirmTitle = string.Empty;
        public static string confirmBody = string.Empty;

        public static Action OnConfirmYes;
        public static Action OnConfirmNo;

        public static string messageTitle = string.Empty;
        public static string messageBody = string.Empty;

        public static Action OnMessageOk;
    }
}
