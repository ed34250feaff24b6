namespace SelvoRio.Common.Constants
{
    /// <summary>The container sizes, as they appear in an ISO size-type name (e.g. 20RF, 40HT, 45RH).</summary>
    public static class CommonConstants
    {
        public const string Container20 = "20";
        public const string Container40 = "40";
        public const string Container45 = "45";
    }
}
