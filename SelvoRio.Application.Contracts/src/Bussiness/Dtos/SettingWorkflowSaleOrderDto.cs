/*
 * Describes the workflow actions and page sections a client gets for a sale order or a refund.
 * Each button property holds a SettingBtnDto with its label, color, icon and popup title, and the
 * boolean flags switch sections and editing on or off.
 */
namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class SettingWorkflowSaleOrderDto
    {
        public SettingBtnDto BtnUpdateInfo { get; set; }
        public SettingBtnDto BtnVerify { get; set; }
        public SettingBtnDto BtnReject { get; set; }
        public SettingBtnDto BtnApprove { get; set; }
        public SettingBtnDto BtnRequestInfo { get; set; }
        public SettingBtnDto BtnCreateInvoice { get; set; }
        public SettingBtnDto BtnCreateOnD365 { get; set; }
        public SettingBtnDto BtnCreateRefund { get; set; }
        public SettingBtnDto BtnRequestCancel { get; set; }
        public SettingBtnDto BtnBooking { get; set; }
        /// <summary>
        /// Unlike the buttons, these flags are plain booleans, so each defaults to false until set.
        /// </summary>
        public bool showInvoice { get; set; }
        public bool showPayment { get; set; }
        public bool showCreditNote { get; set; }
        public bool showReceiption { get; set; }
        public bool isChooseCustomer { get; set; }
        public bool isEditable { get; set; }
        public bool isEditableInvoiceInfo { get; set; }
    }
    public class SettingWorkflowRefundDto
    {
        public SettingBtnDto BtnSendRequest { get; set; }
        public SettingBtnDto BtnGateVerify { get; set; }
        public SettingBtnDto BtnGateReject { get; set; }
        public SettingBtnDto BtnFinApprove { get; set; }
        public SettingBtnDto BtnFinReject { get; set; }
        public SettingBtnDto BtnFinPaid { get; set; }
        /// <summary>
        /// The refund's status travels with its button set, so a client receives both in one
        /// object.
        /// </summary>
        public string Status { get; set; }
    }

    /// <summary>
    /// Display settings shared by every button in both workflow types.
    /// </summary>
    public class SettingBtnDto
    {
        public string Label { get; set; }
        public string Color { get; set; }
        public string Icon { get; set; }
        public string TitlePopup { get; set; }

    }

}
