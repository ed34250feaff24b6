namespace SelvoRio.Common.Enums
{
    /// <summary>What the values of a container search match in the terminal system.</summary>
    public enum SearchContainerTypeEnum
    {
        CNTRNumber = 1,
        MasterBillOfLading = 2,
        BillOfLading = 3
    }
}
