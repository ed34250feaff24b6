using System.ComponentModel;

namespace SelvoRio.Common.Enums
{
    /// <summary>
    ///     The master-data lists of the portal. The member name is the CoreEnum.Code of the list, the
    ///     description its name when the list is created.
    /// </summary>
    public enum MasterDataTypeEnum
    {
        [Description("Mã ISO container")]
        Iso,
        [Description("Trạng thái đơn dịch vụ")]
        SOStatus,
        [Description("Hãng khai thác (LOP)")]
        LOP,
        [Description("Giới tính")]
        Gender,
        [Description("Thuế VAT")]
        Vat,
        [Description("Đơn vị tiền tệ")]
        CurrencyUnit,
        [Description("Loại dịch vụ seal")]
        SealServiceType,
        [Description("Hãng tàu")]
        ShippingLines,
        [Description("Nhóm hàng nguy hiểm (IMO class)")]
        IMOClass,
        [Description("Số UN (IMO)")]
        IMOUNNumber,
        [Description("Loại dịch vụ cắt/bấm seal")]
        CutAndPressServiceType,
        [Description("Trạng thái yêu cầu hoàn tiền")]
        RefundRequestStatus
    }
}
