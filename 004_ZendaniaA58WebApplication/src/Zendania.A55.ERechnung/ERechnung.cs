// Zendania.A55.ERechnung: the product's e-invoice library (ZUGFeRD/XRechnung), missing from the fragment.
// Declared here with the members Entities/Invoice.cs calls; the work is done by the e-invoice issue.
using System;

namespace Zendania.A55.ERechnung
{
    public enum Profile
    {
        Extended
    }

    public enum InvoiceType
    {
        Commercial,
        CrediInvoice
    }

    public enum TaxCategory
    {
        StandardRated,
        NotSubjectToVAT
    }

    public class TaxRate
    {
        public TaxRate(TaxCategory category, decimal rate)
        {
            throw new NotImplementedException();
        }
    }

    public class Tax
    {
        public TaxRate TaxRate { get; set; }

        public decimal Amount { get; set; }

        public decimal BasisAmount { get; set; }
    }

    public class ReferencedDocument
    {
        public ReferencedDocument(string id, DateTime issueDate)
        {
            throw new NotImplementedException();
        }
    }

    public class TradeParty
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public string Postcode { get; set; }
        public string City { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string ElectronicAdress { get; set; }
        public string ElectronicAdressType { get; set; }
        public string VatId { get; set; }
        public string VatNumber { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
    }

    public class LineItem
    {
        public string LineId { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public decimal Quantity { get; set; }
        public string QuantityUnit { get; set; }
        public decimal TradePrice { get; set; }
        public TaxRate TaxRate { get; set; }
        public decimal Total { get; set; }

        public void AddAllowance(decimal amount, string reason, string reasonCode)
        {
            throw new NotImplementedException();
        }

        public void AddNote(string text)
        {
            throw new NotImplementedException();
        }
    }

    public class ERechnung
    {
        public ERechnung(Profile profile)
        {
            throw new NotImplementedException();
        }

        public string InvoiceNumber { get; set; }
        public string BuyerReference { get; set; }
        public string PaymentReference { get; set; }
        public TradeParty Seller { get; set; }
        public TradeParty Buyer { get; set; }
        public InvoiceType Type { get; set; }
        public ReferencedDocument PreceedingInvoice { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime DeliveryDate { get; set; }
        public DateTime DueDate { get; set; }
        public decimal LineTotalAmount { get; set; }
        public decimal AllowanceTotalAmount { get; set; }
        public decimal TaxTotal { get; set; }
        public decimal TaxBasisTotal { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal DuePayable { get; set; }

        public void AddPaymentDiscountTerm(int days, decimal percent)
        {
            throw new NotImplementedException();
        }

        public void PaymentBySepaCreditTransfer(string iban, string text, string bic, string accountOwner)
        {
            throw new NotImplementedException();
        }

        public void PaymentInCash(string text)
        {
            throw new NotImplementedException();
        }

        public void AddLine(LineItem item)
        {
            throw new NotImplementedException();
        }

        public void AddTax(Tax tax)
        {
            throw new NotImplementedException();
        }

        public void AddAllowance(decimal amount, string reason, string reasonCode, TaxRate taxRate)
        {
            throw new NotImplementedException();
        }

        public void AddNote(string text, string subjectCode)
        {
            throw new NotImplementedException();
        }

        public string GetXml()
        {
            throw new NotImplementedException();
        }

        public byte[] AttachToPdf(byte[] pdf)
        {
            throw new NotImplementedException();
        }
    }
}

// Namespaces the product imports (Enums.2.cs, Article.cs) without using a member of them.
namespace Zendania.A55.ERechnung.CII { }

namespace Zendania.A55.ERechnung.Unece.Codes { }
