/*
 * Carries product item data and copies it onto a DoProductItem entity, stamping it with an
 * integration key supplied by the caller.
 */
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness.Dtos
{
    public class ProductItemDto
    {
        public string DataAreaId { get; set; }
        public string ItemNumber { get; set; }
        public string ProductDescription { get; set; }
        public string SalesUnitSymbol { get; set; }
        public string ProductGroupId { get; set; }
        public string SalesTaxItemGroupCode { get; set; }
        public string SalesUnit { get; set; }

        public void UpdateToEntity(DoProductItem entity, string intergrationKey)
        {
            entity.DataAreaId = this.DataAreaId;
            entity.ItemNumber = this.ItemNumber;
            entity.ProductDescription = this.ProductDescription;
            entity.SalesUnitSymbol = this.SalesUnitSymbol;
            entity.ProductGroupId = this.ProductGroupId;
            entity.SalesTaxItemGroupCode = this.SalesTaxItemGroupCode;
            entity.IntegrationKey = intergrationKey;
            // The entity's SalesUnit is filled from SalesUnitSymbol, so the SalesUnit property of
            // this object is not read; a symbol of "pcs" leaves both entity fields as "pcs".
            entity.SalesUnit = this.SalesUnitSymbol;
        }
    }
}
