/*
 * Stands in for the D365 ERP that the portal API (SelvoRio.PortalApi, SelvoRio.D365Client) calls.
 *
 * It does the work in memory for as long as it runs:
 *   - keeps the product items it was given (settings D365:ProductItems, or POST /d365/productitems)
 *     and the customers named by the sale orders it receives;
 *   - takes sale orders (POST /d365/salesorder/create, /update, /delete), gives them a SalesId and
 *     prices their lines from its product items (10% tax for TaxCode "10");
 *   - invoices a sale order it holds (POST /d365/invoice/create) for the order's total, giving an
 *     invoice id, an e-invoice number and a link to the e-invoice (GET /d365/einvoice/{invoiceId});
 *     an invoice naming an original document (OrgWebDocument/OrgSalesId) is a credit note: it
 *     credits the order's invoiced total, and is refused for an order not invoiced;
 *   - answers e-invoice look-ups for the invoices it holds (POST /d365/einvoice/get);
 *   - posts receipts of the sale orders it holds (POST /d365/receipt/create) into a journal and
 *     gives the journal number;
 *   - prices product items on request (POST /d365/productitem/saleprices).
 * Requests come in the JsonRequestModel envelope ({"_jsonRequest": ...}). A refusal (unknown sale
 * order or item, bad quantity or amount, ...) is answered 200 with the reason in IntegrationLog and
 * no id, as D365 reports integration failures. GET /d365/state shows what it holds.
 */
using System.Globalization;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Mvc;
using SelvoRio.Common.Models.D365Model;

namespace SelvoRio.Stubs.D365
{
    public class D365ProductItem
    {
        public string ItemNumber { get; set; }
        public string ProductDescription { get; set; }
        public string SalesUnit { get; set; }
        public decimal SalesPrice { get; set; }
    }

    public class D365Customer
    {
        public string CustAccount { get; set; }
        public string CustInvoiceAccount { get; set; }
    }

    public class D365SalesOrder
    {
        public string SalesId { get; set; }
        public string WebDocument { get; set; }
        public int SalesOrderType { get; set; }
        public string OrigSalesId { get; set; }
        public HeaderModel Header { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    public class D365Invoice
    {
        public string InvoiceId { get; set; }
        public string PortalInvoiceNo { get; set; }
        public string SalesId { get; set; }
        public string WebDocument { get; set; }
        public string InvoiceDate { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal TaxAmount { get; set; }
        public string InvoiceAccount { get; set; }
        public string TaxCompanyName { get; set; }
        public string TaxRegNum { get; set; }
        public string InvoiceAddress { get; set; }
        public bool IsCreditNote { get; set; }
        public string EInvoiceNum { get; set; }
        public string URL { get; set; }
    }

    public class D365ReceiptLine
    {
        public string JournalNum { get; set; }
        public string WebPortalVoucher { get; set; }
        public string SalesId { get; set; }
        public string CustomerAccount { get; set; }
        public string Date { get; set; }
        public decimal Amount { get; set; }
        public decimal ExchangeRate { get; set; }
        public string Paymethod { get; set; }
        public string BankAccountId { get; set; }
        public string AccountType { get; set; }
    }

    /// <summary>Everything the stand-in holds. One lock guards it all.</summary>
    public class D365State
    {
        public readonly object Gate = new object();
        public Dictionary<string, D365ProductItem> ProductItems { get; } = new(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, D365Customer> Customers { get; } = new(StringComparer.OrdinalIgnoreCase);
        public List<D365SalesOrder> SalesOrders { get; } = new();
        public List<D365Invoice> Invoices { get; } = new();
        public List<D365ReceiptLine> Receipts { get; } = new();
        public int SalesOrderCounter;
        public int InvoiceCounter;
        public int JournalCounter;

        public D365SalesOrder FindSalesOrder(string salesId, string webDocument)
        {
            if (!string.IsNullOrEmpty(salesId))
            {
                return SalesOrders.FirstOrDefault(x => string.Equals(x.SalesId, salesId, StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(webDocument))
            {
                return SalesOrders.FirstOrDefault(x => string.Equals(x.WebDocument, webDocument, StringComparison.OrdinalIgnoreCase));
            }
            return null;
        }
    }

    public static class D365Stub
    {
        private const int Success = 1;
        private const int Failed = 0;

        public static IServiceCollection AddD365Stub(this IServiceCollection services, IConfiguration configuration)
        {
            var state = new D365State();
            foreach (var item in configuration.GetSection("D365:ProductItems").Get<List<D365ProductItem>>() ?? new List<D365ProductItem>())
            {
                if (!string.IsNullOrEmpty(item.ItemNumber))
                {
                    state.ProductItems[item.ItemNumber] = item;
                }
            }
            services.AddSingleton(state);
            return services;
        }

        public static void MapD365Stub(this IEndpointRouteBuilder app)
        {
            var d365 = app.MapGroup("/d365");

            d365.MapPost("/productitems", (List<D365ProductItem> items, D365State state) =>
            {
                lock (state.Gate)
                {
                    foreach (var item in items.Where(x => !string.IsNullOrEmpty(x.ItemNumber)))
                    {
                        state.ProductItems[item.ItemNumber] = item;
                    }
                    return Results.Ok(state.ProductItems.Values.OrderBy(x => x.ItemNumber).ToList());
                }
            });
            d365.MapGet("/productitems", (D365State state) =>
            {
                lock (state.Gate)
                {
                    return Results.Ok(state.ProductItems.Values.OrderBy(x => x.ItemNumber).ToList());
                }
            });
            d365.MapGet("/state", (D365State state) =>
            {
                lock (state.Gate)
                {
                    return Results.Ok(new
                    {
                        Customers = state.Customers.Values.ToList(),
                        SalesOrders = state.SalesOrders.ToList(),
                        Invoices = state.Invoices.ToList(),
                        Receipts = state.Receipts.ToList(),
                    });
                }
            });

            d365.MapPost("/salesorder/create", (JsonRequestModel<CreateSORequestModel> body, D365State state) =>
                Results.Ok(SaveSalesOrders(body?._jsonRequest, state, isUpdate: false)));
            d365.MapPost("/salesorder/update", (JsonRequestModel<CreateSORequestModel> body, D365State state) =>
                Results.Ok(SaveSalesOrders(body?._jsonRequest, state, isUpdate: true)));
            d365.MapPost("/salesorder/delete", (JsonRequestModel<DeleteSORequestModel> body, D365State state) =>
                Results.Ok(DeleteSalesOrders(body?._jsonRequest, state)));
            d365.MapPost("/invoice/create", (JsonRequestModel<CreateInvoiceRequestModel> body, D365State state, HttpRequest http) =>
                Results.Ok(CreateInvoice(body?._jsonRequest, state, SelfUrl(http))));
            d365.MapPost("/einvoice/get", (JsonRequestModel<GetEInvoiceRequestModel> body, D365State state) =>
                Results.Ok(GetEInvoice(body?._jsonRequest, state)));
            d365.MapPost("/receipt/create", (JsonRequestModel<CreateReceiptRequestModel> body, D365State state) =>
                Results.Ok(CreateReceipt(body?._jsonRequest, state)));
            d365.MapPost("/productitem/saleprices", (JsonRequestModel<List<GetProductItemRequestModel>> body, D365State state) =>
                Results.Ok(GetSalePrices(body?._jsonRequest, state)));

            d365.MapGet("/einvoice/{invoiceId}", (string invoiceId, D365State state) =>
            {
                lock (state.Gate)
                {
                    var invoice = state.Invoices.FirstOrDefault(x => string.Equals(x.InvoiceId, invoiceId, StringComparison.OrdinalIgnoreCase));
                    if (invoice == null)
                    {
                        return Results.Content(Page("E-invoice not found", $"<p>No e-invoice for invoice {Html(invoiceId)}.</p>"), "text/html; charset=utf-8", statusCode: 404);
                    }
                    var order = state.FindSalesOrder(invoice.SalesId, null);
                    var lines = new StringBuilder();
                    foreach (var line in order?.Header.Lines ?? new List<LineModel>())
                    {
                        lines.Append($"<tr><td>{Html(line.ItemId)}</td><td>{Html(line.Description)}</td><td>{Number(line.SalesQty)}</td><td>{Number(line.SalesPrice)}</td><td>{Number(line.LineAmount)}</td><td>{Number(line.TaxAmount)}</td></tr>");
                    }
                    var content =
                        $"<p>E-invoice number {Html(invoice.EInvoiceNum)}, invoice {Html(invoice.InvoiceId)} of sale order {Html(invoice.SalesId)} ({Html(invoice.WebDocument)}), dated {Html(invoice.InvoiceDate)}.</p>" +
                        $"<p>Buyer: {Html(invoice.TaxCompanyName)}, tax code {Html(invoice.TaxRegNum)}, account {Html(invoice.InvoiceAccount)}, {Html(invoice.InvoiceAddress)}</p>" +
                        "<table border=\"1\"><tr><th>Item</th><th>Description</th><th>Quantity</th><th>Price</th><th>Amount</th><th>Tax</th></tr>" + lines + "</table>" +
                        $"<p>Tax {Number(invoice.TaxAmount)} VND. Total {Number(invoice.InvoiceAmount)} VND.</p>";
                    return Results.Content(Page($"E-invoice {invoice.EInvoiceNum}", content), "text/html; charset=utf-8");
                }
            });
        }

        private static SOResponseModel SaveSalesOrders(CreateSORequestModel request, D365State state, bool isUpdate)
        {
            var response = new SOResponseModel
            {
                IntegrationKey = request?.IntegrationKey,
                LegalEntityID = request?.LegalEntityID,
                IntegrationType = request?.IntegrationType ?? 0,
            };
            var headers = request?.Header ?? new List<HeaderModel>();
            if (headers.Count == 0)
            {
                var header = new HeaderModel { StatusResponse = Failed, IntegrationLog = "The request has no sale order header." };
                response.Header.Add(header);
                return Finish(response, 1, 0, header.IntegrationLog);
            }

            lock (state.Gate)
            {
                foreach (var header in headers)
                {
                    var refusal = isUpdate ? UpdateSalesOrder(header, request, state) : CreateSalesOrder(header, request, state);
                    if (refusal != null)
                    {
                        header.IntegrationLog = refusal;
                        header.StatusResponse = Failed;
                        if (!isUpdate)
                        {
                            header.SalesId = "";
                        }
                    }
                    response.Header.Add(header);
                }
            }
            var failed = response.Header.Where(x => x.StatusResponse != Success).ToList();
            return Finish(response, headers.Count, headers.Count - failed.Count, string.Join(" ", failed.Select(x => x.IntegrationLog)));
        }

        /// <summary>Takes a new sale order; returns the reason when it refuses it.</summary>
        private static string CreateSalesOrder(HeaderModel header, CreateSORequestModel request, D365State state)
        {
            if (string.IsNullOrWhiteSpace(header.WebDocument))
            {
                return "WebDocument is required.";
            }
            if (state.FindSalesOrder(null, header.WebDocument) is { } existing)
            {
                return $"Web document {header.WebDocument} already has sale order {existing.SalesId}.";
            }
            if (request.SalesOrderType == 1 && state.FindSalesOrder(header.OrigSalesId, null) == null)
            {
                return $"Original sale order '{header.OrigSalesId}' does not exist.";
            }
            var refusal = PriceHeader(header, state);
            if (refusal != null)
            {
                return refusal;
            }
            state.SalesOrderCounter++;
            header.SalesId = $"SO-{state.SalesOrderCounter:D6}";
            header.StatusResponse = Success;
            header.IntegrationLog = "";
            RememberCustomer(header, state);
            state.SalesOrders.Add(new D365SalesOrder
            {
                SalesId = header.SalesId,
                WebDocument = header.WebDocument,
                SalesOrderType = request.SalesOrderType,
                OrigSalesId = header.OrigSalesId,
                Header = header,
                CreatedAt = DateTime.Now,
            });
            return null;
        }

        /// <summary>Replaces the lines of a sale order it holds and not yet invoiced.</summary>
        private static string UpdateSalesOrder(HeaderModel header, CreateSORequestModel request, D365State state)
        {
            var order = state.FindSalesOrder(header.SalesId, header.WebDocument);
            if (order == null)
            {
                return $"Sale order '{(string.IsNullOrEmpty(header.SalesId) ? header.WebDocument : header.SalesId)}' does not exist.";
            }
            if (state.Invoices.Any(x => x.SalesId == order.SalesId))
            {
                return $"Sale order {order.SalesId} is invoiced and cannot be changed.";
            }
            var refusal = PriceHeader(header, state);
            if (refusal != null)
            {
                return refusal;
            }
            header.SalesId = order.SalesId;
            header.WebDocument = order.WebDocument;
            header.StatusResponse = Success;
            header.IntegrationLog = "";
            RememberCustomer(header, state);
            order.Header = header;
            return null;
        }

        /// <summary>Prices every line from the product items held, and totals the header.</summary>
        private static string PriceHeader(HeaderModel header, D365State state)
        {
            if (string.IsNullOrWhiteSpace(header.CustAccount))
            {
                return "Customer account is required.";
            }
            var lines = header.Lines ?? new List<LineModel>();
            if (lines.Count == 0)
            {
                return "The sale order has no lines.";
            }
            foreach (var line in lines)
            {
                if (string.IsNullOrEmpty(line.ItemId) || !state.ProductItems.TryGetValue(line.ItemId, out var item))
                {
                    return $"Item '{line.ItemId}' does not exist.";
                }
                if (line.SalesQty <= 0)
                {
                    return $"Line {line.LineNum} ({line.ItemId}): quantity {line.SalesQty} is not valid.";
                }
                line.SalesPrice = item.SalesPrice;
                line.SalesUnit = string.IsNullOrEmpty(line.SalesUnit) ? item.SalesUnit : line.SalesUnit;
                line.Description = string.IsNullOrEmpty(line.Description) ? item.ProductDescription : line.Description;
                line.DiscAmount = 0;
                line.LineAmount = Math.Round(item.SalesPrice * line.SalesQty, 0, MidpointRounding.AwayFromZero);
                line.TaxAmount = Math.Round(line.LineAmount * TaxRate(line.TaxCode), 0, MidpointRounding.AwayFromZero);
            }
            header.Lines = lines;
            header.TotalAmount = lines.Sum(x => x.LineAmount);
            header.TaxAmount = lines.Sum(x => x.TaxAmount);
            header.TotalAmountIncTax = header.TotalAmount + header.TaxAmount;
            return null;
        }

        private static decimal TaxRate(string taxCode)
        {
            return decimal.TryParse(taxCode, NumberStyles.Number, CultureInfo.InvariantCulture, out var percent) ? percent / 100m : 0m;
        }

        private static void RememberCustomer(HeaderModel header, D365State state)
        {
            state.Customers[header.CustAccount] = new D365Customer
            {
                CustAccount = header.CustAccount,
                CustInvoiceAccount = header.CustInvoiceAccount,
            };
        }

        private static DeleteSOResponseModel DeleteSalesOrders(DeleteSORequestModel request, D365State state)
        {
            var response = new DeleteSOResponseModel
            {
                IntegrationKey = request?.IntegrationKey,
                LegalEntityID = request?.LegalEntityID,
                Data = new List<DeleteSOItemResponse>(),
            };
            var items = request?.Data ?? new List<DeleteSOItem>();
            lock (state.Gate)
            {
                foreach (var item in items)
                {
                    var result = new DeleteSOItemResponse { SalesId = item.SalesId, WebDocument = item.WebDocument, StatusResponse = Failed };
                    var order = state.FindSalesOrder(item.SalesId, item.WebDocument);
                    if (order == null)
                    {
                        result.IntegrationLog = $"Sale order '{(string.IsNullOrEmpty(item.SalesId) ? item.WebDocument : item.SalesId)}' does not exist.";
                    }
                    else if (state.Invoices.Any(x => x.SalesId == order.SalesId))
                    {
                        result.SalesId = order.SalesId;
                        result.IntegrationLog = $"Sale order {order.SalesId} is invoiced and cannot be deleted.";
                    }
                    else
                    {
                        state.SalesOrders.Remove(order);
                        result.SalesId = order.SalesId;
                        result.IntegrationLog = "";
                        result.StatusResponse = Success;
                    }
                    response.Data.Add(result);
                }
            }
            var failed = response.Data.Where(x => x.StatusResponse != Success).ToList();
            if (items.Count == 0)
            {
                return Finish(response, 0, 0, "The request names no sale order.");
            }
            return Finish(response, items.Count, items.Count - failed.Count, string.Join(" ", failed.Select(x => x.IntegrationLog)));
        }

        private static InvoiceResponseModel CreateInvoice(CreateInvoiceRequestModel request, D365State state, string selfUrl)
        {
            var response = new InvoiceResponseModel
            {
                IntegrationKey = request?.IntegrationKey,
                LegalEntityID = request?.LegalEntityID,
                SalesId = request?.SalesId,
                WebDocument = request?.WebDocument,
                OrgSalesId = request?.OrgSalesId,
                OrgWebDocument = request?.OrgWebDocument,
                InvoiceReason = request?.InvoiceReason,
                AdjustReduceQty = request?.AdjustReduceQty == true ? 1 : 0,
                CancelOrgInvoice = request?.CancelOrgInvoice == true ? 1 : 0,
                ReplaceOrgInvoice = request?.ReplaceOrgInvoice == true ? 1 : 0,
                InvoiceAddress = request?.InvoiceAddress,
                FormFormat = request?.FormFormat,
                FormNum = request?.FormNum,
                InvoiceDate = request?.InvoiceDate,
                SerialNum = request?.SerialNum,
                TaxCompanyName = request?.TaxCompanyName,
                TaxRegNum = request?.TaxRegNum,
                TaxTransTxt = request?.TaxTransTxt,
                UseEInvoice = request?.UseEInvoice == true ? 1 : 0,
                PurchaserName = request?.PurchaserName,
            };
            if (request == null)
            {
                return Finish(response, 1, 0, "The request is empty.");
            }

            lock (state.Gate)
            {
                var order = state.FindSalesOrder(request.SalesId, request.WebDocument);
                if (order == null)
                {
                    return Finish(response, 1, 0, $"Sale order '{(string.IsNullOrEmpty(request.SalesId) ? request.WebDocument : request.SalesId)}' does not exist.");
                }
                var earlier = state.Invoices.FirstOrDefault(x => x.SalesId == order.SalesId && !x.IsCreditNote);
                var isCreditNote = !string.IsNullOrEmpty(request.OrgWebDocument) || !string.IsNullOrEmpty(request.OrgSalesId);
                if (isCreditNote && earlier == null)
                {
                    return Finish(response, 1, 0, $"Sale order {order.SalesId} is not invoiced; nothing to credit.");
                }
                if (earlier != null && !isCreditNote && !request.CancelOrgInvoice && !request.ReplaceOrgInvoice)
                {
                    return Finish(response, 1, 0, $"Sale order {order.SalesId} is already invoiced ({earlier.InvoiceId}).");
                }
                if (order.Header.TotalAmountIncTax <= 0)
                {
                    return Finish(response, 1, 0, $"Sale order {order.SalesId} has amount {order.Header.TotalAmountIncTax}; nothing to invoice.");
                }

                state.InvoiceCounter++;
                var invoice = new D365Invoice
                {
                    InvoiceId = $"INV-{state.InvoiceCounter:D6}",
                    PortalInvoiceNo = request.InvoiceId,
                    SalesId = order.SalesId,
                    WebDocument = order.WebDocument,
                    InvoiceDate = string.IsNullOrEmpty(request.InvoiceDate) ? DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : request.InvoiceDate,
                    InvoiceAmount = isCreditNote ? -order.Header.TotalAmountIncTax : order.Header.TotalAmountIncTax,
                    TaxAmount = isCreditNote ? -order.Header.TaxAmount : order.Header.TaxAmount,
                    IsCreditNote = isCreditNote,
                    InvoiceAccount = string.IsNullOrEmpty(request.InvoiceAccount) ? order.Header.CustInvoiceAccount ?? order.Header.CustAccount : request.InvoiceAccount,
                    TaxCompanyName = request.TaxCompanyName,
                    TaxRegNum = request.TaxRegNum,
                    InvoiceAddress = request.InvoiceAddress,
                    EInvoiceNum = request.UseEInvoice ? state.InvoiceCounter.ToString("D7", CultureInfo.InvariantCulture) : null,
                };
                invoice.URL = request.UseEInvoice ? $"{selfUrl}/d365/einvoice/{invoice.InvoiceId}" : null;
                state.Invoices.Add(invoice);

                response.InvoiceId = invoice.InvoiceId;
                response.SalesId = invoice.SalesId;
                response.WebDocument = invoice.WebDocument;
                response.InvoiceDate = invoice.InvoiceDate;
                response.InvoiceAmount = invoice.InvoiceAmount;
                return Finish(response, 1, 1, "");
            }
        }

        private static EInvoiceResponseModel GetEInvoice(GetEInvoiceRequestModel request, D365State state)
        {
            var response = new EInvoiceResponseModel
            {
                IntegrationKey = request?.IntegrationKey,
                LegalEntityID = request?.LegalEntityID,
                SalesId = request?.SalesId,
                WebDocument = request?.WebDocument,
                InvoiceId = request?.InvoiceId,
            };
            if (string.IsNullOrEmpty(request?.InvoiceId))
            {
                return Finish(response, 1, 0, "InvoiceId is required.");
            }
            lock (state.Gate)
            {
                var invoice = state.Invoices.FirstOrDefault(x => string.Equals(x.InvoiceId, request.InvoiceId, StringComparison.OrdinalIgnoreCase));
                if (invoice == null)
                {
                    return Finish(response, 1, 0, $"Invoice '{request.InvoiceId}' does not exist.");
                }
                var order = state.FindSalesOrder(request.SalesId, request.WebDocument);
                if ((!string.IsNullOrEmpty(request.SalesId) || !string.IsNullOrEmpty(request.WebDocument)) && order?.SalesId != invoice.SalesId)
                {
                    return Finish(response, 1, 0, $"Invoice {invoice.InvoiceId} does not belong to sale order '{(string.IsNullOrEmpty(request.SalesId) ? request.WebDocument : request.SalesId)}'.");
                }
                if (string.IsNullOrEmpty(invoice.EInvoiceNum))
                {
                    return Finish(response, 1, 0, $"Invoice {invoice.InvoiceId} has no e-invoice.");
                }
                response.SalesId = invoice.SalesId;
                response.WebDocument = invoice.WebDocument;
                response.InvoiceId = invoice.InvoiceId;
                response.EInvoiceNum = invoice.EInvoiceNum;
                response.URL = invoice.URL;
                return Finish(response, 1, 1, "");
            }
        }

        /// <summary>
        /// Posts all lines of the request into one journal, or none: a line naming no sale order or
        /// one it does not hold, without a customer account, or with an amount not above zero, or a
        /// voucher already posted, refuses the whole request.
        /// </summary>
        private static ReceiptResponseModel CreateReceipt(CreateReceiptRequestModel request, D365State state)
        {
            var lines = request?.Lines ?? new List<LineRequestModel>();
            var response = new ReceiptResponseModel
            {
                IntegrationKey = request?.IntegrationKey,
                LegalEntityID = request?.LegalEntityID ?? request?.DataAreaId,
                IntegrationType = request?.IntegrationType ?? 0,
                Lines = lines.Select(_ => new ReceiptLineResponseModel { JournalNum = "" }).ToList(),
            };
            if (lines.Count == 0)
            {
                return Finish(response, 0, 0, "The receipt has no lines.");
            }

            lock (state.Gate)
            {
                var refusals = new List<string>();
                foreach (var line in lines)
                {
                    var voucher = string.IsNullOrEmpty(line.WebPortalVoucher) ? "(no voucher)" : line.WebPortalVoucher;
                    if (string.IsNullOrEmpty(line.Sonumber) || state.FindSalesOrder(line.Sonumber, null) == null)
                    {
                        refusals.Add($"{voucher}: sale order '{line.Sonumber}' does not exist.");
                    }
                    if (string.IsNullOrWhiteSpace(line.CustomerAccount))
                    {
                        refusals.Add($"{voucher}: customer account is required.");
                    }
                    if (line.Amount <= 0)
                    {
                        refusals.Add($"{voucher}: amount {line.Amount} is not valid.");
                    }
                    if (!string.IsNullOrEmpty(line.WebPortalVoucher) && state.Receipts.FirstOrDefault(x => x.WebPortalVoucher == line.WebPortalVoucher) is { } posted)
                    {
                        refusals.Add($"{voucher}: already posted in journal {posted.JournalNum}.");
                    }
                }
                if (refusals.Count > 0)
                {
                    return Finish(response, lines.Count, 0, string.Join(" ", refusals));
                }

                state.JournalCounter++;
                var journalNum = $"JNL-{state.JournalCounter:D6}";
                foreach (var line in lines)
                {
                    state.Receipts.Add(new D365ReceiptLine
                    {
                        JournalNum = journalNum,
                        WebPortalVoucher = line.WebPortalVoucher,
                        SalesId = line.Sonumber,
                        CustomerAccount = line.CustomerAccount,
                        Date = line.Date,
                        Amount = line.Amount,
                        ExchangeRate = line.ExchangeRate,
                        Paymethod = line.Paymethod,
                        BankAccountId = line.BankAccountId,
                        AccountType = request.AccountType,
                    });
                }
                response.Lines.ForEach(x => x.JournalNum = journalNum);
                return Finish(response, lines.Count, lines.Count, "");
            }
        }

        private static List<ProductItemReponseModel> GetSalePrices(List<GetProductItemRequestModel> request, D365State state)
        {
            var result = new List<ProductItemReponseModel>();
            lock (state.Gate)
            {
                foreach (var line in request ?? new List<GetProductItemRequestModel>())
                {
                    var priced = new ProductItemReponseModel
                    {
                        IntegrationKey = line.IntegrationKey,
                        LegalEntityID = line.LegalEntityID,
                        CustAccount = line.CustAccount,
                        ItemId = line.ItemId,
                        UnitId = line.UnitId,
                        OrderedQty = line.OrderedQty,
                        SiteId = line.SiteId,
                        Currency = line.Currency,
                        TotalRows = 1,
                    };
                    if (string.IsNullOrEmpty(line.ItemId) || !state.ProductItems.TryGetValue(line.ItemId, out var item))
                    {
                        priced.IntegrationLog = $"Item '{line.ItemId}' does not exist.";
                        priced.IntegrationStatus = Failed;
                        priced.FailedRows = 1;
                    }
                    else
                    {
                        priced.SalesPrice = item.SalesPrice;
                        priced.UnitId = string.IsNullOrEmpty(line.UnitId) ? item.SalesUnit : line.UnitId;
                        priced.DiscountAmount = 0;
                        priced.DiscountPercent = 0;
                        priced.IntegrationLog = "";
                        priced.IntegrationStatus = Success;
                        priced.SuccessRows = 1;
                    }
                    result.Add(priced);
                }
            }
            return result;
        }

        private static T Finish<T>(T response, int total, int succeeded, string log) where T : IntergrationModel
        {
            response.TotalRows = total;
            response.SuccessRows = succeeded;
            response.FailedRows = total - succeeded;
            response.IntegrationStatus = total > 0 && succeeded == total ? Success : Failed;
            response.IntegrationLog = log ?? "";
            return response;
        }

        private static string SelfUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}";

        private static string Html(string text) => WebUtility.HtmlEncode(text ?? "");

        private static string Number(decimal value) => value.ToString("#,0.##", CultureInfo.InvariantCulture);

        private static string Page(string title, string content) =>
            $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{Html(title)}</title></head><body><h1>{Html(title)}</h1>{content}<p><small>D365 stand-in</small></p></body></html>";
    }
}
