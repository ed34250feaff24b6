namespace SelvoRio.Common.Constants
{
    /// <summary>Constants of the portal (imported with using static).</summary>
    public static class SelvoRioConstant
    {
    }
}
