namespace SelvoRio.Common.Constants
{
    /// <summary>Constants of the portal (imported with using static; no member is read yet).</summary>
    public static class SelvoRioConstant
    {
    }
}
