namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     What a DoSystemLog row records (stored as its int); Update and UPDATE are one action.
    /// </summary>
    public enum SytemLogActionEnum
    {
        Add = 1,
        Update = 2,
        UPDATE = Update,
        Sale_Paid = 3
    }
}
