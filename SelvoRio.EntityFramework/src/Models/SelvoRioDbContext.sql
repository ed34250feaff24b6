-- PostgreSQL functions for the stored procedures the code calls, and the seed rows the code reads
-- by fixed id or code. Run after the schema is built from the EF model; every statement may run again.

-- Numbering: one sequence per kind of document, the code carrying the year and month.
CREATE SEQUENCE IF NOT EXISTS "SaleOrderCodeSequence";
CREATE SEQUENCE IF NOT EXISTS "InvoiceCodeSequence";
CREATE SEQUENCE IF NOT EXISTS "ReceiptCodeSequence";
CREATE SEQUENCE IF NOT EXISTS "RefundRequestCodeSequence";
CREATE SEQUENCE IF NOT EXISTS "ExpenseCodeSequence";
CREATE SEQUENCE IF NOT EXISTS "OrderNoSequence";

CREATE OR REPLACE FUNCTION "sp_GenerateSaleOrderCode"() RETURNS TABLE("Code" text) LANGUAGE sql AS $$
    SELECT 'SO' || to_char(now(), 'YYMM') || lpad(nextval('"SaleOrderCodeSequence"')::text, 5, '0');
$$;

CREATE OR REPLACE FUNCTION "sp_GenerateInvoiceCode"() RETURNS TABLE("Code" text) LANGUAGE sql AS $$
    SELECT 'INV' || to_char(now(), 'YYMM') || lpad(nextval('"InvoiceCodeSequence"')::text, 5, '0');
$$;

CREATE OR REPLACE FUNCTION "sp_GenerateReceiptCode"("d365Code" text) RETURNS TABLE("Code" text) LANGUAGE sql AS $$
    SELECT coalesce("d365Code" || '-', '') || 'RC' || to_char(now(), 'YYMM') || lpad(nextval('"ReceiptCodeSequence"')::text, 5, '0');
$$;

CREATE OR REPLACE FUNCTION "sp_GenerateRefundRequestCode"() RETURNS TABLE("Code" text) LANGUAGE sql AS $$
    SELECT 'RF' || to_char(now(), 'YYMM') || lpad(nextval('"RefundRequestCodeSequence"')::text, 5, '0');
$$;

CREATE OR REPLACE FUNCTION "sp_GenerateExpenseCode"() RETURNS TABLE("Code" text) LANGUAGE sql AS $$
    SELECT 'EX' || to_char(now(), 'YYMM') || lpad(nextval('"ExpenseCodeSequence"')::text, 5, '0');
$$;

CREATE OR REPLACE FUNCTION "sp_GenerateOrderNo"() RETURNS TABLE("OrderNo" text) LANGUAGE sql AS $$
    SELECT 'DH' || to_char(now(), 'YYMMDD') || lpad(nextval('"OrderNoSequence"')::text, 4, '0');
$$;

-- Menus a user may see: every active menu for a user holding an IsAdmin or IsSuperAdmin role;
-- otherwise the active menus whose module any of the user's roles has a permission on, together
-- with their active parent menus (so the tree keeps its roots). Same columns as "CoreMenus".
CREATE OR REPLACE FUNCTION "sp_GetMenus"("userId" uuid) RETURNS SETOF "CoreMenus" LANGUAGE sql STABLE AS $$
    WITH RECURSIVE "Permitted" AS (
        SELECT m.* FROM "CoreMenus" m
        WHERE m."IsActive"
          AND (EXISTS (SELECT 1 FROM "CoreUserRoles" ur JOIN "CoreRoles" r ON r."Id" = ur."RoleId"
                       WHERE ur."UserId" = $1 AND (r."IsAdmin" OR r."IsSuperAdmin"))
               OR EXISTS (SELECT 1 FROM "CoreUserRoles" ur
                          JOIN "CoreRoleModulePermissions" p ON p."RoleId" = ur."RoleId"
                          JOIN "CoreModules" mo ON mo."Id" = p."ModuleId" AND mo."IsActived"
                          WHERE ur."UserId" = $1 AND p."ModuleId" = m."ModuleId"))
    ), "Visible" AS (
        SELECT * FROM "Permitted"
        UNION
        SELECT parent.* FROM "CoreMenus" parent JOIN "Visible" child ON parent."Id" = child."ParentId"
        WHERE parent."IsActive"
    )
    SELECT * FROM "Visible" ORDER BY "Position" NULLS LAST, "Name";
$$;

-- Seed rows the code reads by fixed id or by code. Ids the code does not fix are chosen here:
-- 00000000-0000-0000-GGGG-NNNNNNNNNNNN, GGGG naming the group.

-- Configuration (CoreConfig.Name = the ConfigData property it fills).
INSERT INTO "CoreConfigs" ("Id", "Name", "Value", "IsNeedEncrypt", "Description", "CreatedDate") VALUES
    ('270222ad-d0aa-4f6c-a422-5063f28ba49b', 'DATA_SERVICE_SYNTAX_REGISTER', 'Soạn tin: DK <mã gói> gửi tổng đài', false, 'Cú pháp đăng ký gói cước (website)', '2024-01-01'),
    ('e917daee-959b-452c-b022-3618fc15eed8', 'PORTAL_FOOTER', 'Hotline: 1900 0000 - Email: support@example.com', false, 'Chân trang cổng khách hàng', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000001', 'SMTP_SERVER', '127.0.0.1:2525', false, 'Máy chủ SMTP (host:port)', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000002', 'SMTP_EMAIL', 'no-reply@example.com', false, 'Tài khoản SMTP', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000003', 'SMTP_PASSWORD', '', false, 'Mật khẩu SMTP', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000004', 'EMAIL_SENDER', 'no-reply@example.com', false, 'Địa chỉ người gửi', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000005', 'EMAIL_CC', 'operations@example.com', false, 'Địa chỉ CC, phân cách bằng ;', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000006', 'ORDER_NOTIFY_EMAIL_SUBJECT', 'Đơn hàng mới ngày @@ORDER_DATE@@', false, 'Tiêu đề thư báo đơn hàng mới', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000007', 'FORGOT_PASSWORD_EMAIL_SUBJECT', 'Mật khẩu mới', false, 'Tiêu đề thư quên mật khẩu', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000008', 'FORGOT_PASSWORD_EMAIL_BODY', 'Mật khẩu mới của bạn là: @@NEW_PASSWORD@@', false, 'Nội dung thư quên mật khẩu', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000009', 'BRILADEX_BANK_ACCOUNT_RECEIPT', 'BANK-ONLINE', false, 'Tài khoản nhận tiền thanh toán trực tuyến (D365)', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000010', 'BRILADEX_BANK_ACCOUNT_RECEIPT_IS_LEDGER', 'false', false, 'true: tài khoản sổ cái', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000011', 'BRILADEX_BANK_ACCOUNT_RECEIPT_CASH', 'CASH', false, 'Tài khoản nhận tiền mặt (D365)', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000012', 'BRILADEX_BANK_ACCOUNT_RECEIPT_CASH_IS_LEDGER', 'false', false, 'true: tài khoản sổ cái', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000013', 'FACEBOOK_ANALYSIS', '', false, 'Mã Facebook analytics', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000014', 'GOOGLE_ANALYSIS', '', false, 'Mã Google analytics', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000015', 'MAIL_CHIMP', '0', false, '1: dùng Mailchimp cho form đăng ký', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000016', 'REGISTER_FORM_TEXT', 'Để lại thông tin, chúng tôi sẽ liên hệ với bạn.', false, 'Nội dung form đăng ký', '2024-01-01'),
    ('00000000-0000-0000-0008-000000000017', 'REGISTER_FORM_TITLE', 'Đăng ký tư vấn', false, 'Tiêu đề form đăng ký', '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- The body of the website's new-order mail to the staff (ConfigData.ORDER_NOTIFY_EMAIL_BODY).
INSERT INTO "CoreConfigs" ("Id", "Name", "Value", "IsNeedEncrypt", "Description", "CreatedDate") VALUES
    ('00000000-0000-0000-0008-000000000101', 'ORDER_NOTIFY_EMAIL_BODY', '<p>Chào @@USER_NAME@@,</p><p>Khách hàng @@CUSTOMER_NAME@@ vừa đặt đơn hàng @@ORDER_NO@@.</p>', false, 'Nội dung thư báo đơn hàng mới', '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Enums looked up by code: the master data of the portal (MasterDataTypeEnum names) and the
-- lists of the website.
INSERT INTO "CoreEnums" ("Id", "Code", "Name", "IsActive", "IsAllowDeleteValue", "CreatedDate") VALUES
    ('00000000-0000-0000-0006-000000000001', 'SOStatus', 'Trạng thái đơn dịch vụ', true, false, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000002', 'CutAndPressServiceType', 'Loại dịch vụ cắt/bấm seal', true, false, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000003', 'Iso', 'Mã ISO container', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000004', 'LOP', 'Hãng khai thác (LOP)', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000005', 'Gender', 'Giới tính', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000006', 'Vat', 'Thuế VAT', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000007', 'CurrencyUnit', 'Đơn vị tiền tệ', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000008', 'SealServiceType', 'Loại dịch vụ seal', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000009', 'ShippingLines', 'Hãng tàu', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000010', 'IMOClass', 'Nhóm hàng nguy hiểm (IMO class)', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000011', 'IMOUNNumber', 'Số UN (IMO)', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000021', 'ORDER_STATUS', 'Trạng thái đơn hàng', true, false, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000022', 'PRODUCT_TYPE', 'Loại sản phẩm', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000023', 'PRODUCT_BRAND', 'Thương hiệu', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000024', 'PRODUCT_DISPLAY_SIZE', 'Kích thước màn hình', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000025', 'PRODUCT_OS', 'Hệ điều hành', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000026', 'PRODUCT_MEMORY', 'Bộ nhớ', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000027', 'DATA_SERVICE_TYPE', 'Loại gói cước', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000028', 'TECH_SERVICE_TYPE', 'Loại dịch vụ kỹ thuật', true, true, '2024-01-01'),
    ('00000000-0000-0000-0006-000000000029', 'HOTLINE_CATEGORY', 'Nhóm hotline', true, true, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Values looked up by code: sale-order statuses (Code = the numeric value of the Status enum),
-- the two cut-and-press service types, and the new-order status of the website.
INSERT INTO "CoreEnumValues" ("Id", "EnumId", "Code", "Name", "NameEng", "IsActive", "CreatedDate") VALUES
    ('00000000-0000-0000-0007-000000000001', '00000000-0000-0000-0006-000000000001', '1', 'Mới tạo', 'New', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000002', '00000000-0000-0000-0006-000000000001', '2', 'Đã xác nhận', 'Verified', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000003', '00000000-0000-0000-0006-000000000001', '3', 'Yêu cầu bổ sung thông tin', 'Information requested', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000005', '00000000-0000-0000-0006-000000000001', '5', 'Đã duyệt', 'Approved', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000006', '00000000-0000-0000-0006-000000000001', '6', 'Chờ thanh toán', 'Waiting for payment', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000008', '00000000-0000-0000-0006-000000000001', '8', 'Đã thanh toán', 'Paid', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000009', '00000000-0000-0000-0006-000000000001', '9', 'Đã xuất hóa đơn', 'Invoiced', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000010', '00000000-0000-0000-0006-000000000001', '10', 'Đã tạo phiếu thu', 'Receipt created', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000011', '00000000-0000-0000-0006-000000000001', '11', 'Đang hủy', 'Cancelling', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000012', '00000000-0000-0000-0006-000000000001', '12', 'Đã hủy', 'Cancelled', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000021', '00000000-0000-0000-0006-000000000002', '1', 'Cắt seal', 'Seal cutting', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000022', '00000000-0000-0000-0006-000000000002', '2', 'Bấm seal', 'Seal pressing', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000031', '00000000-0000-0000-0006-000000000021', 'NEW', 'Mới', 'New', true, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Website menus and banners looked up by code (their links and images are content, not seeded).
INSERT INTO "DoWebsiteMenus" ("Id", "ParentId", "Code", "Title", "CreatedDate") VALUES
    ('00000000-0000-0000-0009-000000000001', NULL, 'MAIN_MENU', 'Menu chính', '2024-01-01 00:00:01'),
    ('00000000-0000-0000-0009-000000000002', NULL, 'TOP_MENU_LEFT', 'Menu trên bên trái', '2024-01-01 00:00:02'),
    ('00000000-0000-0000-0009-000000000003', NULL, 'TOP_MENU_RIGHT', 'Menu trên bên phải', '2024-01-01 00:00:03'),
    ('00000000-0000-0000-0009-000000000004', NULL, 'FOOTER_FIRST', 'Chân trang - cột 1', '2024-01-01 00:00:04'),
    ('00000000-0000-0000-0009-000000000005', NULL, 'FOOTER_SECOND', 'Chân trang - cột 2', '2024-01-01 00:00:05'),
    ('00000000-0000-0000-0009-000000000006', NULL, 'MENU_SOCIAL', 'Mạng xã hội', '2024-01-01 00:00:06')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "DoBanners" ("Id", "Code", "Title", "CreatedDate") VALUES
    ('00000000-0000-0000-000a-000000000001', 'HOME_BANNER', 'Trang chủ', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000002', 'HOME_BANNER_SECOND', 'Trang chủ - banner phụ', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000003', 'HOME_BANNER_GOI_CUOC', 'Trang chủ - gói cước', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000004', 'FOOTER_BANNER', 'Chân trang', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000005', 'TIN_TUC_BANNER', 'Tin tức', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000006', 'KHUYEN_MAI_BANNER', 'Khuyến mãi', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000007', 'CAM_NANG_BANNER', 'Cẩm nang', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000008', 'LIEN_HE_BANNER', 'Liên hệ', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000009', 'GOI_CUOC_BANNER', 'Gói cước', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000010', 'HOTLINE_BANNER', 'Hotline', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000011', 'DANH_SACH_THIET_BI_BANNER', 'Danh sách thiết bị', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000012', 'TUYEN_DUNG_BANNER', 'Tuyển dụng', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000013', 'GIOI_THIEU_BANNER', 'Giới thiệu', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000014', 'CUA_HANG_BANNER', 'Cửa hàng', '2024-01-01'),
    ('00000000-0000-0000-000a-000000000015', 'TECH_SERVICE_BANNER', 'Dịch vụ kỹ thuật', '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Blog categories of DataConstants.BlogCategories (New, Sale, Handbook); "khuyen-mai" is the
-- slug the blog page tests for.
INSERT INTO "DoBlogCategories" ("Id", "BlogCategoyParentId", "Title", "Slug", "IsVisible", "CreatedDate") VALUES
    ('00000000-0000-0000-000b-000000000001', NULL, 'Tin tức', 'tin-tuc', true, '2024-01-01'),
    ('00000000-0000-0000-000b-000000000002', NULL, 'Khuyến mãi', 'khuyen-mai', true, '2024-01-01'),
    ('00000000-0000-0000-000b-000000000003', NULL, 'Cẩm nang', 'cam-nang', true, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Mail templates the portal reads by code (MailTemplateConstants), with the placeholders it fills.
INSERT INTO "DoMailTemplates" ("Id", "Code", "Name", "MailSubject", "MailContent", "BRILADEXEmail", "CreatedDate") VALUES
    ('00000000-0000-0000-000c-000000000001', 'SONeedApprovalCreateSuccess', 'Đơn cần duyệt - tạo thành công', 'Đơn dịch vụ @@SONumberSubject@@ đã được tạo', '<p>Đơn dịch vụ @@SONumber@@ (@@SOServiceName@@), số tiền @@SOAmount@@: @@CurrentFullDateTime@@.</p><p>@@SOUrl@@</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000002', 'SONeedApprovalVerifySuccess', 'Đơn cần duyệt - đã xác nhận', 'Đơn dịch vụ @@SONumberSubject@@ đã được xác nhận', '<p>Đơn dịch vụ @@SONumber@@ (@@SOServiceName@@), số tiền @@SOAmount@@: @@CurrentFullDateTime@@.</p><p>@@SOUrl@@</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000003', 'SONeedApprovalVerifyRejected', 'Đơn cần duyệt - bị từ chối', 'Đơn dịch vụ @@SONumberSubject@@ bị từ chối', '<p>Đơn dịch vụ @@SONumber@@ (@@SOServiceName@@), số tiền @@SOAmount@@: @@CurrentFullDateTime@@.</p><p>@@SOUrl@@</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000004', 'SONeedApprovalCreateInvoiceSuccess', 'Đơn cần duyệt - đã xuất hóa đơn', 'Đơn dịch vụ @@SONumberSubject@@ đã xuất hóa đơn', '<p>Đơn dịch vụ @@SONumber@@ (@@SOServiceName@@), số tiền @@SOAmount@@, hóa đơn @@InvoiceNumber@@: @@CurrentFullDateTime@@.</p><p>@@SOUrl@@</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000005', 'SONoNeedApprovalVerifyRejected', 'Đơn không cần duyệt - bị từ chối', 'Đơn dịch vụ @@SONumberSubject@@ bị từ chối', '<p>Đơn dịch vụ @@SONumber@@ (@@SOServiceName@@), số tiền @@SOAmount@@: @@CurrentFullDateTime@@.</p><p>@@SOUrl@@</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000006', 'SONoNeedApprovalPaidSuccess', 'Đơn không cần duyệt - đã thanh toán', 'Đơn dịch vụ @@SONumberSubject@@ đã được thanh toán', '<p>Đơn dịch vụ @@SONumber@@ (@@SOServiceName@@), số tiền @@SOAmount@@: @@CurrentFullDateTime@@.</p><p>@@SOUrl@@</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000007', 'SONoNeedApprovalCreateInvoiceSuccess', 'Đơn không cần duyệt - đã xuất hóa đơn', 'Đơn dịch vụ @@SONumberSubject@@ đã xuất hóa đơn', '<p>Đơn dịch vụ @@SONumber@@ (@@SOServiceName@@), số tiền @@SOAmount@@, hóa đơn @@InvoiceNumber@@: @@CurrentFullDateTime@@.</p><p>@@SOUrl@@</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000008', 'ResetPassword', 'Đặt lại mật khẩu', 'Mật khẩu mới', '<p>Mật khẩu mới của bạn là: @@NewPassword@@</p>', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000009', 'NotifyToCustomerWhenCleanUpSO', 'Đơn quá hạn - đã hủy', 'Đơn dịch vụ @@SONumberSubject@@ đã bị hủy', '<p>Đơn dịch vụ @@SONumber@@, số tiền @@SOAmount@@, chưa được thanh toán trước ngày thực hiện nên đã bị hủy lúc @@CurrentFullDateTime@@.</p>', NULL, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- The services a sale order names (DoSaleOrderService.ServiceId), one for each Type that
-- AutoAddDetailLines works out lines for; Group 1 the container services, Group 2 the others.
-- USC and RSC need approval (IsNeedApproval): their orders take the approval flow.
INSERT INTO "DoServices" ("Id", "Name", "Type", "IsNeedApproval", "Group", "Order", "CreatedDate") VALUES
    ('00000000-0000-0000-000e-000000000001', 'Hạ container hàng', 'USC', true, 1, 1, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000002', 'Nhận container hàng', 'RSC', true, 1, 2, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000003', 'Hạ container rỗng', 'UEC', false, 1, 3, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000004', 'Nhận container rỗng', 'REC', false, 1, 4, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000005', 'Kiểm hợp chuẩn', 'INS', false, 2, 5, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000006', 'Hun trùng', 'FRE', false, 2, 6, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000007', 'Dịch vụ seal', 'SSR', false, 2, 7, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000008', 'Dịch vụ cổng', 'GSR', false, 2, 8, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000009', 'Thuê xe nâng', 'FSR', false, 2, 9, '2024-01-01'),
    ('00000000-0000-0000-000e-000000000010', 'Cắt/bấm seal', 'CPS', false, 2, 10, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Permissions (codes read by the module-permission check), the administration module and the
-- root menu of the admin screens with its entries.
INSERT INTO "CorePermissions" ("Id", "Code", "Name", "CreatedDate") VALUES
    ('00000000-0000-0000-0005-000000000001', 'VIEW', 'Xem', '2024-01-01'),
    ('00000000-0000-0000-0005-000000000002', 'ADD', 'Thêm', '2024-01-01'),
    ('00000000-0000-0000-0005-000000000003', 'EDIT', 'Sửa', '2024-01-01'),
    ('00000000-0000-0000-0005-000000000004', 'DELETE', 'Xóa', '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "CoreModules" ("Id", "Name", "IsActived", "CreatedDate") VALUES
    ('00000000-0000-0000-0003-000000000001', 'Quản trị hệ thống', true, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "CoreMenus" ("Id", "Name", "ParentId", "Url", "Icon", "Position", "ModuleId", "IsActive", "CreatedDate") VALUES
    ('00000000-0000-0000-0004-000000000001', 'Hệ thống', NULL, NULL, 'fa fa-cogs', 1, NULL, true, '2024-01-01'),
    ('00000000-0000-0000-0004-000000000002', 'Người dùng', '00000000-0000-0000-0004-000000000001', '/system/users', 'fa fa-user', 1, '00000000-0000-0000-0003-000000000001', true, '2024-01-01'),
    ('00000000-0000-0000-0004-000000000003', 'Vai trò và phân quyền', '00000000-0000-0000-0004-000000000001', '/system/roles', 'fa fa-lock', 2, '00000000-0000-0000-0003-000000000001', true, '2024-01-01'),
    ('00000000-0000-0000-0004-000000000004', 'Menu', '00000000-0000-0000-0004-000000000001', '/system/menus', 'fa fa-bars', 3, '00000000-0000-0000-0003-000000000001', true, '2024-01-01'),
    ('00000000-0000-0000-0004-000000000005', 'Module', '00000000-0000-0000-0004-000000000001', '/system/modules', 'fa fa-cubes', 4, '00000000-0000-0000-0003-000000000001', true, '2024-01-01'),
    ('00000000-0000-0000-0004-000000000006', 'Cấu hình', '00000000-0000-0000-0004-000000000001', '/system/configs', 'fa fa-sliders', 5, '00000000-0000-0000-0003-000000000001', true, '2024-01-01'),
    ('00000000-0000-0000-0004-000000000007', 'Danh mục', '00000000-0000-0000-0004-000000000001', '/system/master-data', 'fa fa-list', 6, '00000000-0000-0000-0003-000000000001', true, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Roles: the administrator, and the D365 integration account (recognised by its role code D365).
INSERT INTO "CoreRoles" ("Id", "Code", "Name", "IsSuperAdmin", "IsAdmin", "IsExternal", "CreatedDate") VALUES
    ('00000000-0000-0000-0001-000000000001', 'ADMIN', 'Quản trị hệ thống', true, true, false, '2024-01-01'),
    ('00000000-0000-0000-0001-000000000002', 'D365', 'Tích hợp D365', false, false, false, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "CoreRoleModulePermissions" ("RoleId", "ModuleId", "PermissionId")
SELECT '00000000-0000-0000-0001-000000000001', '00000000-0000-0000-0003-000000000001', p."Id"
FROM "CorePermissions" p WHERE p."Id" IN ('00000000-0000-0000-0005-000000000001', '00000000-0000-0000-0005-000000000002',
                                         '00000000-0000-0000-0005-000000000003', '00000000-0000-0000-0005-000000000004')
ON CONFLICT DO NOTHING;

-- Users (the administrator first) and their credentials; Secret is a BCrypt hash.
INSERT INTO "CoreUsers" ("Id", "Name", "Email", "IsExternal", "CreatedDate") VALUES
    ('00000000-0000-0000-0000-000000000001', 'Administrator', 'admin@example.com', false, '2024-01-01 00:00:01')
ON CONFLICT ("Id") DO NOTHING;
INSERT INTO "CoreUsers" ("Id", "Name", "Email", "IsExternal", "CreatedDate") VALUES
    ('00000000-0000-0000-0000-000000000002', 'D365 integration', 'd365@example.com', false, '2024-01-01 00:00:02')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "CoreCredentials" ("Id", "UserId", "Identifier", "Secret", "CreatedDate") VALUES
    ('00000000-0000-0000-0002-000000000001', '00000000-0000-0000-0000-000000000001', 'admin', '$2a$11$FqeEPYFwhxh1KN/Uu6/c4eKeM3GhS8sS2/HGLGkVDeHUDvc1yJ76S', '2024-01-01'),
    ('00000000-0000-0000-0002-000000000002', '00000000-0000-0000-0000-000000000002', 'd365', '$2a$11$mHu.qtmR3JljRSbpDEX2Def4BIUdpmj0t0PcZyQj04bJYGejZGttm', '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "CoreUserRoles" ("UserId", "RoleId") VALUES
    ('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0001-000000000001'),
    ('00000000-0000-0000-0000-000000000002', '00000000-0000-0000-0001-000000000002')
ON CONFLICT DO NOTHING;

-- Refund requests: the statuses (MasterDataTypeEnum.RefundRequestStatus, Code = the numeric value of
-- RefundRequestStatusEnum) and the mail templates of MailTemplateConstants that the refund service
-- sends.
INSERT INTO "CoreEnums" ("Id", "Code", "Name", "IsActive", "IsAllowDeleteValue", "CreatedDate") VALUES
    ('00000000-0000-0000-0006-000000000101', 'RefundRequestStatus', 'Trạng thái yêu cầu hoàn tiền', true, false, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "CoreEnumValues" ("Id", "EnumId", "Code", "Name", "NameEng", "IsActive", "CreatedDate") VALUES
    ('00000000-0000-0000-0007-000000000101', '00000000-0000-0000-0006-000000000101', '1', 'Chờ xác nhận', 'New', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000102', '00000000-0000-0000-0006-000000000101', '2', 'Đã xác nhận', 'Verified', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000103', '00000000-0000-0000-0006-000000000101', '3', 'Đã duyệt', 'Approved', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000104', '00000000-0000-0000-0006-000000000101', '4', 'Đã hoàn tiền', 'Paid', true, '2024-01-01'),
    ('00000000-0000-0000-0007-000000000105', '00000000-0000-0000-0006-000000000101', '5', 'Bị từ chối', 'Rejected', true, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "DoMailTemplates" ("Id", "Code", "Name", "MailSubject", "MailContent", "BRILADEXEmail", "CreatedDate") VALUES
    ('00000000-0000-0000-000c-000000000101', 'CreateRefundRequestToCustomer', 'Yêu cầu hoàn tiền - gửi khách hàng', 'Yêu cầu hoàn tiền cho đơn dịch vụ @@SONumberSubject@@ đã được gửi', '<p>Yêu cầu hoàn tiền @@RefundAmount@@ cho đơn dịch vụ @@SONumber@@ (hóa đơn @@InvoiceNumber@@) đã được gửi lúc @@CurrentFullDateTime@@.</p>@@SODetailTable@@', NULL, '2024-01-01'),
    ('00000000-0000-0000-000c-000000000102', 'CreateRefundRequestToBriladex', 'Yêu cầu hoàn tiền - gửi cảng', 'Yêu cầu hoàn tiền mới cho đơn dịch vụ @@SONumberSubject@@', '<p>Khách hàng yêu cầu hoàn tiền @@RefundAmount@@ cho đơn dịch vụ @@SONumber@@ (hóa đơn @@InvoiceNumber@@) lúc @@CurrentFullDateTime@@.</p>@@SODetailTable@@', 'operations@example.com', '2024-01-01'),
    ('00000000-0000-0000-000c-000000000103', 'RejectRefundRequest', 'Yêu cầu hoàn tiền - bị từ chối', 'Yêu cầu hoàn tiền cho đơn dịch vụ @@SONumberSubject@@ bị từ chối', '<p>Yêu cầu hoàn tiền @@RefundAmount@@ cho đơn dịch vụ @@SONumber@@ bị từ chối lúc @@CurrentFullDateTime@@.</p>@@SODetailTable@@', NULL, '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Column data types of the table metadata (CoreColumn.DataTypeId); the views read the codes
-- (NUMBER is exported as a number).
INSERT INTO "CoreDataTypes" ("Id", "Code", "Name", "CreatedDate") VALUES
    ('00000000-0000-0000-000d-000000000001', 'TEXT', 'Văn bản', '2024-01-01'),
    ('00000000-0000-0000-000d-000000000002', 'NUMBER', 'Số', '2024-01-01'),
    ('00000000-0000-0000-000d-000000000003', 'DATETIME', 'Ngày giờ', '2024-01-01'),
    ('00000000-0000-0000-000d-000000000004', 'BOOLEAN', 'Đúng/Sai', '2024-01-01'),
    ('00000000-0000-0000-000d-000000000005', 'UNIQUEIDENTIFIER', 'Mã định danh', '2024-01-01')
ON CONFLICT ("Id") DO NOTHING;

-- Places (read-only master data: no screen writes them): a few provinces, a few of each one's
-- districts, a few of each district's wards, covering the places the geocoder stand-in knows.
-- Name without its level, which is Type (a numbered district keeps "Quận" in its name). Ids: the
-- province's digit, then the district's, then the ward's.
INSERT INTO "DoProvinces" ("Id", "Name", "Type") VALUES
    ('00000000-0000-0000-0020-000000000001', 'Hà Nội', 'Thành phố'),
    ('00000000-0000-0000-0020-000000000002', 'Đà Nẵng', 'Thành phố'),
    ('00000000-0000-0000-0020-000000000003', 'Hồ Chí Minh', 'Thành phố'),
    ('00000000-0000-0000-0020-000000000004', 'Cần Thơ', 'Thành phố')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "DoDistricts" ("Id", "ProvinceId", "Name", "Type") VALUES
    ('00000000-0000-0000-0021-000000000011', '00000000-0000-0000-0020-000000000001', 'Hoàn Kiếm', 'Quận'),
    ('00000000-0000-0000-0021-000000000012', '00000000-0000-0000-0020-000000000001', 'Cầu Giấy', 'Quận'),
    ('00000000-0000-0000-0021-000000000021', '00000000-0000-0000-0020-000000000002', 'Hải Châu', 'Quận'),
    ('00000000-0000-0000-0021-000000000022', '00000000-0000-0000-0020-000000000002', 'Sơn Trà', 'Quận'),
    ('00000000-0000-0000-0021-000000000031', '00000000-0000-0000-0020-000000000003', 'Quận 1', 'Quận'),
    ('00000000-0000-0000-0021-000000000032', '00000000-0000-0000-0020-000000000003', 'Quận 7', 'Quận'),
    ('00000000-0000-0000-0021-000000000033', '00000000-0000-0000-0020-000000000003', 'Thủ Đức', 'Thành phố'),
    ('00000000-0000-0000-0021-000000000041', '00000000-0000-0000-0020-000000000004', 'Ninh Kiều', 'Quận'),
    ('00000000-0000-0000-0021-000000000042', '00000000-0000-0000-0020-000000000004', 'Cái Răng', 'Quận')
ON CONFLICT ("Id") DO NOTHING;

INSERT INTO "DoWards" ("Id", "DistrictId", "Name", "Type") VALUES
    ('00000000-0000-0000-0022-000000000111', '00000000-0000-0000-0021-000000000011', 'Hàng Bạc', 'Phường'),
    ('00000000-0000-0000-0022-000000000112', '00000000-0000-0000-0021-000000000011', 'Hàng Trống', 'Phường'),
    ('00000000-0000-0000-0022-000000000113', '00000000-0000-0000-0021-000000000011', 'Tràng Tiền', 'Phường'),
    ('00000000-0000-0000-0022-000000000121', '00000000-0000-0000-0021-000000000012', 'Dịch Vọng', 'Phường'),
    ('00000000-0000-0000-0022-000000000122', '00000000-0000-0000-0021-000000000012', 'Nghĩa Đô', 'Phường'),
    ('00000000-0000-0000-0022-000000000123', '00000000-0000-0000-0021-000000000012', 'Quan Hoa', 'Phường'),
    ('00000000-0000-0000-0022-000000000211', '00000000-0000-0000-0021-000000000021', 'Thạch Thang', 'Phường'),
    ('00000000-0000-0000-0022-000000000212', '00000000-0000-0000-0021-000000000021', 'Phước Ninh', 'Phường'),
    ('00000000-0000-0000-0022-000000000213', '00000000-0000-0000-0021-000000000021', 'Bình Hiên', 'Phường'),
    ('00000000-0000-0000-0022-000000000221', '00000000-0000-0000-0021-000000000022', 'Phước Mỹ', 'Phường'),
    ('00000000-0000-0000-0022-000000000222', '00000000-0000-0000-0021-000000000022', 'An Hải Bắc', 'Phường'),
    ('00000000-0000-0000-0022-000000000223', '00000000-0000-0000-0021-000000000022', 'Mân Thái', 'Phường'),
    ('00000000-0000-0000-0022-000000000311', '00000000-0000-0000-0021-000000000031', 'Bến Nghé', 'Phường'),
    ('00000000-0000-0000-0022-000000000312', '00000000-0000-0000-0021-000000000031', 'Bến Thành', 'Phường'),
    ('00000000-0000-0000-0022-000000000313', '00000000-0000-0000-0021-000000000031', 'Tân Định', 'Phường'),
    ('00000000-0000-0000-0022-000000000321', '00000000-0000-0000-0021-000000000032', 'Tân Phong', 'Phường'),
    ('00000000-0000-0000-0022-000000000322', '00000000-0000-0000-0021-000000000032', 'Tân Phú', 'Phường'),
    ('00000000-0000-0000-0022-000000000323', '00000000-0000-0000-0021-000000000032', 'Tân Hưng', 'Phường'),
    ('00000000-0000-0000-0022-000000000331', '00000000-0000-0000-0021-000000000033', 'Thảo Điền', 'Phường'),
    ('00000000-0000-0000-0022-000000000332', '00000000-0000-0000-0021-000000000033', 'An Phú', 'Phường'),
    ('00000000-0000-0000-0022-000000000333', '00000000-0000-0000-0021-000000000033', 'Linh Trung', 'Phường'),
    ('00000000-0000-0000-0022-000000000411', '00000000-0000-0000-0021-000000000041', 'Cái Khế', 'Phường'),
    ('00000000-0000-0000-0022-000000000412', '00000000-0000-0000-0021-000000000041', 'An Hòa', 'Phường'),
    ('00000000-0000-0000-0022-000000000413', '00000000-0000-0000-0021-000000000041', 'Xuân Khánh', 'Phường'),
    ('00000000-0000-0000-0022-000000000421', '00000000-0000-0000-0021-000000000042', 'Lê Bình', 'Phường'),
    ('00000000-0000-0000-0022-000000000422', '00000000-0000-0000-0021-000000000042', 'Hưng Phú', 'Phường'),
    ('00000000-0000-0000-0022-000000000423', '00000000-0000-0000-0021-000000000042', 'Ba Láng', 'Phường')
ON CONFLICT ("Id") DO NOTHING;
