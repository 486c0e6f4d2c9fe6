/*
 * Turns an Invoice into an XDocument whose Invoice root holds header elements followed by one
 * LineItem element per invoice line. The organization's field list decides most of the output.
 * Names starting with a dot are set aside as line fields, every other name is mapped by
 * GetHeaderFieldXml, and unknown names are dropped. A fixed set of header tags, and for lines with
 * configured fields a fixed set of line tags, is written regardless of that list. SetXmlTag
 * creates every field element, so null values appear as empty elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Utils
{
    public static class InvoiceXmlSerializer
    {
        /// <summary>
        /// Serialize an invoice to XML
        /// </summary>
        public static XDocument GetInvoiceXml(Invoice invoice, IList<OrganizationField> fieldsToSerialize)
        {
            // Only invoice is checked here. A null fieldsToSerialize, a field whose
            // InvoiceFieldName is null, or a null LineItems collection fails later with a
            // NullReferenceException.
            if (null == invoice)
            {
                throw new ArgumentNullException(nameof(invoice));
            }

            // The declaration fixes version 1.0 and utf-8 in the document header; passing null for
            // standalone leaves that attribute out.
            XDocument xDoc = new XDocument(new XDeclaration(@"1.0", @"utf-8", null));

            XElement xInvoice = new XElement("Invoice");

            // Collects the line-level fields in their listed order, so every invoice line is
            // written with the same element sequence.
            List<OrganizationField> activeLineFields = new List<OrganizationField>();

            // Header elements follow the order of fieldsToSerialize, and a field listed twice
            // yields two elements. Example: INVOICE_NUMBER, .QTY, CURRENCY, UNKNOWN writes
            // InvoiceNumber and then Currency in the header. It routes .QTY to the line list and
            // drops UNKNOWN, because GetHeaderFieldXml returns null for it.
            foreach (OrganizationField organizationField in fieldsToSerialize)
            {
                // A leading dot marks a line-item field. These names never reach
                // GetHeaderFieldXml, which has no dotted cases.
                if (organizationField.InvoiceFieldName.StartsWith("."))
                {
                    activeLineFields.Add(organizationField);
                    continue;
                }
                XElement name = GetHeaderFieldXml(invoice, organizationField);
                // Null means the name matched no known header field, so nothing is added for it.
                if (name != null)
                {
                    xInvoice.Add(name);
                }
            }

            // These twelve elements are written for every invoice after the configured ones,
            // whatever the organization's field list says. A null string value gives an empty
            // element rather than no element.
            xInvoice.Add(SetXmlTag("EcmDocumentId", invoice.EcmDocumentId));
            xInvoice.Add(SetXmlTag("DocumentLink", invoice.DocumentLink));
            xInvoice.Add(SetXmlTag("ErpPoType", invoice.ErpPoType));
            // For date and numeric values, the parameterless ToString formats with the current
            // thread culture, so this text can differ between machines.
            xInvoice.Add(SetXmlTag("ScanDate", invoice.ScanDate.ToString()));
            xInvoice.Add(SetXmlTag("SubTotal", invoice.SubTotal.ToString()));
            xInvoice.Add(SetXmlTag("Urn", invoice.Urn));
            xInvoice.Add(SetXmlTag("IpaInvalidReasonCode", invoice.IpaInvalidReasonCode));
            xInvoice.Add(SetXmlTag("IpaInvalidReasonRule", invoice.IpaInvalidReasonRule));
            xInvoice.Add(SetXmlTag("IpaOrganizationName", invoice.IpaOrganizationName));
            xInvoice.Add(SetXmlTag("IpaOrganizationId", invoice.IpaOrganizationId));
            xInvoice.Add(SetXmlTag("PaymentComments", invoice.PaymentComments));
            xInvoice.Add(SetXmlTag("PaymentMethod", invoice.PaymentMethod));

            // Line elements are gathered here and added together after the fixed header tags, so
            // all LineItem elements come last inside Invoice.
            IList<XElement> lineItems = new List<XElement>();

            if (invoice.LineItems.Count > 0)
            {
                foreach (InvoiceLine line in invoice.LineItems)
                {
                    XElement xLine = new XElement("LineItem");
                    IList<XElement> elements = GetInvoiceLineXml(line, activeLineFields);
                    // GetInvoiceLineXml adds an element for each matching field whatever the
                    // line's values, so this count depends only on activeLineFields. Either every
                    // line gets the 34 fixed tags below, or none does. In the second case each
                    // line still becomes an empty LineItem element, which keeps one LineItem per
                    // invoice line.
                    if (elements.Count > 0)
                    {
                        foreach (XElement element in elements)
                        {
                            xLine.Add(element);
                        }
                        // The configured elements come first, in activeLineFields order, followed
                        // by these fixed ones in the order written here.
                        xLine.Add(SetXmlTag("ChargeCode", line.ChargeCode));
                        xLine.Add(SetXmlTag("ChargeCodeId", line.ChargeCodeId));
                        xLine.Add(SetXmlTag("CompanyCode", line.CompanyCode));
                        xLine.Add(SetXmlTag("ErpPoType", line.ErpPoType));
                        xLine.Add(SetXmlTag("MaterialGroup", line.MaterialGroup));
                        xLine.Add(SetXmlTag("Plant", line.Plant));
                        xLine.Add(SetXmlTag("PoLineNumber", line.PoLineNumber));
                        xLine.Add(SetXmlTag("Puom", line.Puom));
                        // As in the header, numeric ToString output follows the current culture.
                        xLine.Add(SetXmlTag("QtyPuom", line.QtyPuom.ToString()));
                        xLine.Add(SetXmlTag("TaxableAmount", line.TaxableAmount.ToString()));
                        xLine.Add(SetXmlTag("TaxCode", line.TaxCode));
                        xLine.Add(SetXmlTag("Activity", line.Activity));
                        xLine.Add(SetXmlTag("BusinessArea", line.BusinessArea));
                        xLine.Add(SetXmlTag("CostCenter", line.CostCenter));
                        xLine.Add(SetXmlTag("DbCrIndicator", line.DbCrIndicator));
                        xLine.Add(SetXmlTag("InternalOrder", line.InternalOrder));
                        xLine.Add(SetXmlTag("Network", line.Network));
                        xLine.Add(SetXmlTag("ProfitCenter", line.ProfitCenter));
                        xLine.Add(SetXmlTag("SalesOrder", line.SalesOrder));
                        xLine.Add(SetXmlTag("SalesOrderItem", line.SalesOrderItem));
                        xLine.Add(SetXmlTag("TaxJurCode", line.TaxJurCode));
                        xLine.Add(SetXmlTag("WbsElem", line.WbsElem));
                        xLine.Add(SetXmlTag("GlAccount", line.GlAccount));
                        xLine.Add(SetXmlTag("ConditionCount", line.ConditionCount));
                        xLine.Add(SetXmlTag("ConditionStepNo", line.ConditionStepNo));
                        xLine.Add(SetXmlTag("ConditionType", line.ConditionType));
                        xLine.Add(SetXmlTag("FreightVendor", line.FreightVendor));
                        xLine.Add(SetXmlTag("GrDocItem", line.GrDocItem));
                        xLine.Add(SetXmlTag("GrDocNo", line.GrDocNo));
                        xLine.Add(SetXmlTag("GrDocYear", line.GrDocYear));
                        xLine.Add(SetXmlTag("SheetItem", line.SheetItem));
                        xLine.Add(SetXmlTag("SheetNo", line.SheetNo));
                        xLine.Add(SetXmlTag("IpaBusinessUnit", line.IpaBusinessUnit));
                        xLine.Add(SetXmlTag("IpaLineType", line.IpaLineType));
                    }

                    lineItems.Add(xLine);
                }
            }

            // Adding the list adds each LineItem as a child in order. An empty list adds nothing,
            // so an invoice without lines has no LineItem elements.
            xInvoice.Add(lineItems);
            xDoc.Add(xInvoice);
            return xDoc;
        }

        #region Implementation
        /// <summary>
        /// Maps one configured header field name to its element. The switch compares names exactly,
        /// case included, so labels such as "Vendor_CITY" and "VENDOR_INDEX_ID" must arrive with
        /// exactly that casing. Any other name returns null, including the dotted line-field names.
        /// </summary>
        private static XElement GetHeaderFieldXml(Invoice invoice, OrganizationField organizationField)
        {
            XElement xmlTag;
            switch (organizationField.InvoiceFieldName)
            {
                case "ACCOUNT_NUMBER":
                    xmlTag = SetXmlTag("AccountNumber", invoice.AccountNumber);
                    break;
                case "ALTERNATE_PAYEE":
                    xmlTag = SetXmlTag("AlternatePayee", invoice.AlternatePayee);
                    break;
                case "ALTERNATE_PAYEE_ADDRESS":
                    xmlTag = SetXmlTag("AlternatePayeeAddress", invoice.AlternatePayeeAddress);
                    break;
                case "AMT_MISCELLANEOUS":
                    // The element name need not echo the field name or the property:
                    // AMT_MISCELLANEOUS reads MiscellaneousAmount into AmtMiscellaneous. Renaming
                    // an element here changes the XML shape that consumers receive.
                    xmlTag = SetXmlTag("AmtMiscellaneous", invoice.MiscellaneousAmount.ToString());
                    break;
                case "AMOUNT_WITHHOLDING_TAX":
                    xmlTag = SetXmlTag("AmountWithholdingTax", invoice.AmountWithholdingTax.ToString());
                    break;
                case "APPROVE_TIME":
                    xmlTag = SetXmlTag("ApproveTime", invoice.ApproveTime.ToString());
                    break;
                case "APPROVER_NAME":
                    xmlTag = SetXmlTag("ApproverName", invoice.ApproverName);
                    break;
                case "BANK_ACCOUNT":
                    xmlTag = SetXmlTag("BankAccount", invoice.BankAccount);
                    break;
                case "BANK_ACCOUNT_CODE":
                    xmlTag = SetXmlTag("BankAccountCode", invoice.BankAccountCode);
                    break;
                case "BIC":
                    xmlTag = SetXmlTag("BIC", invoice.Bic);
                    break;
                case "BILL_TO_NAME":
                    xmlTag = SetXmlTag("BillToName", invoice.BillToName);
                    break;
                case "BILL_TO_VAT_REG_NO":
                    xmlTag = SetXmlTag("BillToVATRegNo", invoice.BillToVatRegNo);
                    break;
                case "COMPANY_CODE":
                    // The company code value is written under the element name BusinessUnitID.
                    xmlTag = SetXmlTag("BusinessUnitID", invoice.CompanyCode);
                    break;
                case "CURRENCY":
                    xmlTag = SetXmlTag("Currency", invoice.Currency);
                    break;
                case "CUSTOM1":
                    xmlTag = SetXmlTag("Custom1", invoice.Custom1);
                    break;
                case "CUSTOM2":
                    xmlTag = SetXmlTag("Custom2", invoice.Custom2);
                    break;
                case "CUSTOM3":
                    xmlTag = SetXmlTag("Custom3", invoice.Custom3);
                    break;
                case "CUSTOM4":
                    xmlTag = SetXmlTag("Custom4", invoice.Custom4);
                    break;
                case "CUSTOM5":
                    xmlTag = SetXmlTag("Custom5", invoice.Custom5);
                    break;
                case "DELIVERY_DATE":
                    xmlTag = SetXmlTag("DeliveryDate", invoice.DeliveryDate.ToString());
                    break;
                case "DELIVERY_NOTE":
                    xmlTag = SetXmlTag("DeliveryNote", invoice.DeliveryNote);
                    break;
                case "DISCOUNT":
                    xmlTag = SetXmlTag("Discount", invoice.Discount.ToString());
                    break;
                case "DISCOUNT_DUE_DATE":
                    xmlTag = SetXmlTag("DiscountDueDate", invoice.DiscountDueDate.ToString());
                    break;
                case "DOCUMENT_TYPE":
                    xmlTag = SetXmlTag("DocumentType", invoice.DocumentType);
                    break;
                case "DUE_DATE":
                    xmlTag = SetXmlTag("DueDate", invoice.DueDate.ToString());
                    break;
                case "EMPLOYEE_ID":
                    xmlTag = SetXmlTag("EmployeeID", invoice.EmployeeId);
                    break;
                case "EMPLOYEE_INDEX_ID":
                    xmlTag = SetXmlTag("EmployeeIndexID", invoice.EmployeeIndexId);
                    break;
                case "EMPLOYEE_NAME":
                    xmlTag = SetXmlTag("EmployeeName", invoice.EmployeeName);
                    break;
                case "EXCHANGE_RATE":
                    xmlTag = SetXmlTag("ExchangeRate", invoice.ExchangeRate.ToString());
                    break;
                case "AMT_POSTAGE":
                    // The postage amount is written under the element name Freight.
                    xmlTag = SetXmlTag("Freight", invoice.PostageAmount.ToString());
                    break;
                case "AMT_HST":
                    // The HST amount is written as HarmonizedSalesTax.
                    xmlTag = SetXmlTag("HarmonizedSalesTax", invoice.HstAmount.ToString());
                    break;
                case "IBAN":
                    xmlTag = SetXmlTag("Iban", invoice.Iban);
                    break;
                case "ICMS":
                    xmlTag = SetXmlTag("Icms", invoice.Icms.ToString());
                    break;
                case "INVALID_REASON":
                    xmlTag = SetXmlTag("InvalidReason", invoice.InvalidReason);
                    break;
                case "INVOICE_DATE":
                    xmlTag = SetXmlTag("InvoiceDate", invoice.InvoiceDate.ToString());
                    break;
                case "INVOICE_NUMBER":
                    xmlTag = SetXmlTag("InvoiceNumber", invoice.InvoiceNumber);
                    break;
                case "INVOICE_TYPE":
                    xmlTag = SetXmlTag("InvoiceType", invoice.InvoiceType);
                    break;
                case "IPA_CLIENT_NAME":
                    xmlTag = SetXmlTag("IpaClientName", invoice.IpaClientName);
                    break;
                case "ISR_RETENTION":
                    xmlTag = SetXmlTag("IsrRetention", invoice.IsrRetention.ToString());
                    break;
                case "LINE_ITEMS":
                    // This writes a header element from LineItemsField, separate from the LineItem
                    // elements built from invoice.LineItems.
                    xmlTag = SetXmlTag("LineItems", invoice.LineItemsField);
                    break;
                case "LOCAL_VAT_AMOUNT":
                    xmlTag = SetXmlTag("LocalVatAmount", invoice.LocalVatAmount.ToString());
                    break;
                case "MEXICAN_UUID":
                    xmlTag = SetXmlTag("MexicanUuid", invoice.MexicanUuid);
                    break;
                case "NET_AMOUNT0":
                    xmlTag = SetXmlTag("NetAmount0", invoice.NetAmount0.ToString());
                    break;
                case "NET_AMOUNT1":
                    xmlTag = SetXmlTag("NetAmount1", invoice.NetAmount1.ToString());
                    break;
                case "NET_AMOUNT2":
                    xmlTag = SetXmlTag("NetAmount2", invoice.NetAmount2.ToString());
                    break;
                case "NET_AMOUNT3":
                    xmlTag = SetXmlTag("NetAmount3", invoice.NetAmount3.ToString());
                    break;
                case "NET_AMOUNT4":
                    xmlTag = SetXmlTag("NetAmount4", invoice.NetAmount4.ToString());
                    break;
                case "ORGANIZATION_NAME":
                    // This reads IpaOrganizationName, the same value that is always written as
                    // IpaOrganizationName, so enabling this field emits it twice under two element
                    // names.
                    xmlTag = SetXmlTag("OrganizationName", invoice.IpaOrganizationName);
                    break;
                case "ORGANIZATION_ID":
                    xmlTag = SetXmlTag("OrganizationId", invoice.OrganizationId.ToString());
                    break;
                case "PAYMENT_REFERENCE":
                    xmlTag = SetXmlTag("PaymentReference", invoice.PaymentReference);
                    break;
                // The label is matched exactly as spelled here, PO_EXTENTION, while the element is
                // PoExtension; configuration must use the label's spelling.
                case "PO_EXTENTION":
                    xmlTag = SetXmlTag("PoExtension", invoice.PoExtension);
                    break;
                case "PO_NUMBER":
                    xmlTag = SetXmlTag("PoNumber", invoice.PoNumber);
                    break;
                case "POR_NUMBER":
                    xmlTag = SetXmlTag("PorNumber", invoice.PorNumber);
                    break;
                case "POR_SUBSCRIBER_NO":
                    xmlTag = SetXmlTag("PorSubscriberNo", invoice.PorSubscriberNumber);
                    break;
                case "PO_TYPE":
                    xmlTag = SetXmlTag("PoType", invoice.PoType);
                    break;
                case "AMT_PST":
                    xmlTag = SetXmlTag("AmtPst", invoice.PstAmount.ToString());
                    break;
                // This label is mixed case, unlike most, and writes VendorSiteId under the element
                // SiteId.
                case "SiteID":
                    xmlTag = SetXmlTag("SiteId", invoice.VendorSiteId);
                    break;
                case "TAXAMOUNT1":
                    xmlTag = SetXmlTag("TaxAmount1", invoice.TaxAmount1.ToString());
                    break;
                case "TAXAMOUNT2":
                    xmlTag = SetXmlTag("TaxAmount2", invoice.TaxAmount2.ToString());
                    break;
                case "TAXAMOUNT3":
                    xmlTag = SetXmlTag("TaxAmount3", invoice.TaxAmount3.ToString());
                    break;
                case "TAXAMOUNT4":
                    xmlTag = SetXmlTag("TaxAmount4", invoice.TaxAmount4.ToString());
                    break;
                case "TAXRATE1":
                    xmlTag = SetXmlTag("TaxRate1", invoice.TaxRate1.ToString());
                    break;
                case "TAXRATE2":
                    xmlTag = SetXmlTag("TaxRate2", invoice.TaxRate2.ToString());
                    break;
                case "TAXRATE3":
                    xmlTag = SetXmlTag("TaxRate3", invoice.TaxRate3.ToString());
                    break;
                case "TAXRATE4":
                    xmlTag = SetXmlTag("TaxRate4", invoice.TaxRate4.ToString());
                    break;
                case "INVOICE_AMOUNT":
                    xmlTag = SetXmlTag("InvoiceAmount", invoice.InvoiceAmount.ToString());
                    break;
                case "Vendor_CITY":
                    xmlTag = SetXmlTag("VendorCity", invoice.VendorCity);
                    break;
                case "Vendor_ID":
                    // Vendor_ID and VENDOR_INDEX_ID read the Ipa-prefixed vendor properties.
                    xmlTag = SetXmlTag("VendorId", invoice.IpaVendorId);
                    break;
                case "VENDOR_INDEX_ID":
                    xmlTag = SetXmlTag("VendorIndexId", invoice.IpaVendorIndexId);
                    break;
                case "Vendor_NAME1":
                    xmlTag = SetXmlTag("VendorName1", invoice.VendorName1);
                    break;
                case "Vendor_State":
                    xmlTag = SetXmlTag("VendorState", invoice.VendorState);
                    break;
                case "Vendor_Street1":
                    xmlTag = SetXmlTag("VendorStreet1", invoice.VendorAddress1);
                    break;
                case "Vendor_Street2":
                    xmlTag = SetXmlTag("VendorStreet2", invoice.VendorAddress2);
                    break;
                case "Vendor_VAT":
                    xmlTag = SetXmlTag("VendorVat", invoice.VendorVat);
                    break;
                case "Vendor_VAT_RegNo":
                    xmlTag = SetXmlTag("VendorVatRegNo", invoice.VendorVatRegNo);
                    break;
                case "Vendor_ZIP":
                    xmlTag = SetXmlTag("VendorZip", invoice.VendorZip);
                    break;
                case "YOUR_REF":
                    xmlTag = SetXmlTag("YourRef", invoice.YourRef);
                    break;
                case "PASSWORDCN":
                    xmlTag = SetXmlTag("PasswordCn", invoice.PasswordCn);
                    break;
                case "INVOICECODECN":
                    xmlTag = SetXmlTag("InvoiceCodeCn", invoice.InvoiceCodeCn);
                    break;
                // Unknown names return null, so the caller skips them instead of adding an empty
                // element.
                default:
                    return null;
            }
            return xmlTag;
        }

        /// <summary>
        /// Serialize a line item to XML
        /// </summary>
        private static IList<XElement> GetInvoiceLineXml(InvoiceLine invoiceLine, List<OrganizationField> activeLineFields)
        {
            // Elements follow activeLineFields order. A dotted name with no case here is ignored,
            // because the switch has no default. An element is added for each matched field even
            // when the line's value is empty.
            List<XElement> lineElements = new List<XElement>();

            foreach (OrganizationField organizationField in activeLineFields)
            {
                switch (organizationField.InvoiceFieldName)
                {
                    case ".CATEGORY":
                        lineElements.Add(SetXmlTag("Category", invoiceLine.Category));
                        break;
                    case ".DESCRIPTION":
                        lineElements.Add(SetXmlTag("Description", invoiceLine.Description));
                        break;
                    case ".DISCOUNT":
                        // Both .DISCOUNT and the header DISCOUNT produce a Discount element, but
                        // under different parents: LineItem versus Invoice.
                        lineElements.Add(SetXmlTag("Discount", invoiceLine.Discount.ToString()));
                        break;
                    case ".LINE_NUMBER":
                        lineElements.Add(SetXmlTag("LineNumber", invoiceLine.LineNumber.ToString()));
                        break;
                    case ".LINE_TYPE":
                        lineElements.Add(SetXmlTag("LineType", invoiceLine.LineType));
                        break;
                    case ".MATERIAL_NUMBER":
                        lineElements.Add(SetXmlTag("MaterialNumber", invoiceLine.MaterialNumber));
                        break;
                    case ".ORIGINAL_LINE_NUMBER":
                        lineElements.Add(SetXmlTag("OriginalLineNumber", invoiceLine.OriginalLineNumber.ToString()));
                        break;
                    case ".PO_NUMBER":
                        lineElements.Add(SetXmlTag("PoNumber", invoiceLine.PoNumber));
                        break;
                    case ".QTY":
                        // The dotted name, the property and the element name are three separate
                        // spellings here: .QTY becomes Quantity, and .TOTAL reads TotalPrice into
                        // Total.
                        lineElements.Add(SetXmlTag("Quantity", invoiceLine.Quantity.ToString()));
                        break;
                    case ".TOTAL":
                        lineElements.Add(SetXmlTag("Total", invoiceLine.TotalPrice.ToString()));
                        break;
                    case ".UNIT_PRICE":
                        lineElements.Add(SetXmlTag("UnitPrice", invoiceLine.UnitPrice.ToString()));
                        break;
                    case ".UNIT_OF_M":
                        // .UNIT_OF_M writes UoM as it is, while .UNIT_OF_QTY converts UoQ through
                        // ToString.
                        lineElements.Add(SetXmlTag("UnitOfMeasure", invoiceLine.UoM));
                        break;
                    case ".UNIT_OF_QTY":
                        lineElements.Add(SetXmlTag("UnitOfQuantity", invoiceLine.UoQ.ToString()));
                        break;
                    case ".TAX_AMOUNT":
                        lineElements.Add(SetXmlTag("TaxAmount", invoiceLine.TaxAmount.ToString()));
                        break;
                    case ".TAX_RATE":
                        lineElements.Add(SetXmlTag("TaxRate", invoiceLine.TaxRate.ToString()));
                        break;
                }
            }
            return lineElements;
        }

        /// <summary>
        /// A null tagValue yields an empty element such as &lt;Currency /&gt; rather than throwing
        /// or omitting the element.
        /// </summary>
        private static XElement SetXmlTag(string tagName, string tagValue)
        {
            return new XElement(tagName, tagValue);
        }
        #endregion
    }
}
