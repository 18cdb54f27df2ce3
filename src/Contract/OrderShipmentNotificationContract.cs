/*
 * Define the SOAP messages and the XML shape of the PromoStandards order shipment notification
 * exchange, using WCF message contracts and XmlSerializer attributes. The request message carries
 * version and account fields plus query filters. The response message carries a nested tree:
 * notification, sales order, shipment location, package, item. It also carries an error block. The
 * Order values set the element sequence on the wire, so renumbering or reordering members changes
 * the XML that clients see or must send.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace PromoStandards.OrderShipmentNotificationService.Contract.v1
{
    /// <summary>
    /// IsWrapped wraps the body members in one element, which by default is named after this class.
    /// The generic argument ties the request to the response type it produces.
    /// </summary>
    [MessageContract(IsWrapped = true)]
    public class GetOrderShipmentNotificationRequest : IRequest<GetOrderShipmentNotificationResponse>
    {
        /// <summary>
        /// The first three members are in the SharedObjects namespace, while the query members from
        /// Order 3 onward are in the service namespace. A member moved between these groups would
        /// no longer match elements sent under the other namespace.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 0)]
        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/")]
        public string wsVersion { get; set; }

        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 1)]
        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/")]
        public string id { get; set; }

        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 2)]
        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/")]
        public string password { get; set; }

        /// <summary>
        /// The query type is not a string, so each request carries one of that type's values.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/", Order = 3)]
        public GetOrderShipmentNotificationRequestQueryType queryType { get; set; }

        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/", Order = 4)]
        public string referenceNumber { get; set; }

        /// <summary>
        /// A non-nullable DateTime can't be null, so the default value alone cannot mark the
        /// timestamp as absent. The following flag carries that.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/", Order = 5)]
        public DateTime shipmentDateTimeStamp { get; set; }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML element content. It pairs with
        /// shipmentDateTimeStamp by the Specified-suffix naming that XmlSerializer recognizes.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/", Order = 6)]
        [XmlIgnore]
        public bool shipmentDateTimeStampSpecified { get; set; }
    }

    /// <summary>
    /// Wrapped like the request, so the array and the error block sit inside a single response
    /// element.
    /// </summary>
    [MessageContract(IsWrapped = true)]
    public class GetOrderShipmentNotificationResponse : IResponse
    {
        /// <summary>
        /// With no XmlArray attribute, the array is written as a container element named after the
        /// property, holding one OrderShipmentNotification element per entry. IsNullable false
        /// means null entries are not written as nil elements.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/", Order = 0)]
        [XmlArrayItem("OrderShipmentNotification", IsNullable = false)]
        public OrderShipmentNotification[] OrderShipmentNotificationArray { get; set; }
        /// <summary>
        /// The error block is in the SharedObjects namespace, unlike the array above.
        /// </summary>
        [MessageBodyMember(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 1)]
        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/")]
        public errorMessage errorMessage { get; set; }
    }

    /// <summary>
    /// AnonymousType keeps this from being exposed as a named schema type. The same holds for the
    /// other data classes below.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/")]
    [Serializable]
    public class errorMessage
    {
        /// <summary>
        /// code is a non-nullable int, so it is always written, and it reads back as 0 when the
        /// element is missing.
        /// </summary>
        [XmlElement(Order = 0)]
        public int code { get; set; }

        [XmlElement(Order = 1)]
        public string description { get; set; }

    }

    /// <summary>
    /// Lowest level of the response tree, listed inside a Package through ItemArray.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    [Serializable]
    public class Item
    {
        [XmlElement(Order = 0)]
        public string supplierProductId { get; set; }

        [XmlElement(Order = 1)]
        public string supplierPartId { get; set; }

        [XmlElement(Order = 2)]
        public string distributorProductId { get; set; }

        [XmlElement(Order = 3)]
        public string distributorPartId { get; set; }

        [XmlElement(Order = 4)]
        public string purchaseOrderLineNumber { get; set; }

        /// <summary>
        /// quantity is a decimal with no Specified companion, so an unset value is written as 0
        /// rather than omitted.
        /// </summary>
        [XmlElement(Order = 5)]
        public decimal quantity { get; set; }
    }

    /// <summary>
    /// Top level of the result: one per purchase order, holding its sales orders in
    /// SalesOrderArray.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    [Serializable]
    public class OrderShipmentNotification
    {
        [XmlElement(Order = 0)]
        public string purchaseOrderNumber { get; set; }

        [XmlElement(Order = 1)]
        public bool complete { get; set; }

        /// <summary>
        /// XmlArray with Order 2 writes a SalesOrderArray container element after complete, and
        /// each entry is a SalesOrder element.
        /// </summary>
        [XmlArrayItem("SalesOrder", IsNullable = false)]
        [XmlArray(Order = 2)]
        public SalesOrder[] SalesOrderArray { get; set; }
    }

    /// <summary>
    /// One physical package within a shipment location, with its dimensions, carrier details and
    /// contained items.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    [Serializable]
    public class Package
    {
        [XmlElement(Order = 0)]
        public string id { get; set; }

        [XmlElement(Order = 1)]
        public string trackingNumber { get; set; }

        /// <summary>
        /// shipmentDate, the dimensions and weight are value types with no Specified flag, so they
        /// are always emitted. An unset shipmentDate is written as DateTime.MinValue,
        /// 0001-01-01T00:00:00.
        /// </summary>
        [XmlElement(Order = 2)]
        public DateTime shipmentDate { get; set; }

        /// <summary>
        /// dimUOM describes length, width and height below. weightUOM at Order 7 does the same for
        /// weight.
        /// </summary>
        [XmlElement(Order = 3)]
        public dimUOMType dimUOM { get; set; }

        [XmlElement(Order = 4)]
        public decimal length { get; set; }

        [XmlElement(Order = 5)]
        public decimal width { get; set; }

        [XmlElement(Order = 6)]
        public decimal height { get; set; }

        [XmlElement(Order = 7)]
        public weightUOMType weightUOM { get; set; }

        [XmlElement(Order = 8)]
        public decimal weight { get; set; }

        [XmlElement(Order = 9)]
        public string carrier { get; set; }

        [XmlElement(Order = 10)]
        public string shipmentMethod { get; set; }

        [XmlElement(Order = 11)]
        public string shippingAccount { get; set; }

        [XmlElement(Order = 12)]
        public string shipmentTerms { get; set; }

        /// <summary>
        /// Order 13 places the item list last in a package, after every scalar field.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        [XmlArray(Order = 13)]
        public Item[] ItemArray { get; set; }
    }

    /// <summary>
    /// Middle level of the tree, sitting between OrderShipmentNotification and ShipmentLocation. It
    /// has its own complete flag, separate from the purchase order's flag.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    [Serializable]
    public class SalesOrder
    {
        [XmlElement(Order = 0)]
        public string salesOrderNumber { get; set; }

        [XmlElement(Order = 1)]
        public bool complete { get; set; }

        [XmlArrayItem("ShipmentLocation", IsNullable = false)]
        [XmlArray(Order = 2)]
        public ShipmentLocation[] ShipmentLocationArray { get; set; }
    }

    /// <summary>
    /// Same fields, order and namespace as ShipToAddress below. Keep the two classes aligned when
    /// either one changes.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/")]
    [Serializable]
    public class ShipFromAddress
    {
        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 0)]
        public string address1 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 1)]
        public string address2 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 2)]
        public string address3 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 3)]
        public string address4 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 4)]
        public string city { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 5)]
        public string region { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 6)]
        public string postalCode { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 7)]
        public string country { get; set; }
    }

    /// <summary>
    /// A ShipmentLocation groups the packages that share one ship-from address, one ship-to address
    /// and one destination type.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    [Serializable]
    public class ShipmentLocation
    {
        [XmlElement(Order = 0)]
        public string id { get; set; }

        [XmlElement(Order = 1)]
        public bool complete { get; set; }

        [XmlElement(Order = 2)]
        public ShipFromAddress ShipFromAddress { get; set; }

        [XmlElement(Order = 3)]
        public ShipToAddress ShipToAddress { get; set; }

        /// <summary>
        /// shipmentDestinationType is written only when shipmentDestinationTypeSpecified is true.
        /// When the flag is false the element is left out and the enum keeps its default value.
        /// </summary>
        [XmlElement(Order = 4)]
        public shipmentDestinationTypeType shipmentDestinationType { get; set; }

        /// <summary>
        /// XmlIgnore keeps this flag out of the XML. XmlSerializer matches it to
        /// shipmentDestinationType through the Specified suffix: the flag gates writing that
        /// element, and it is set when the element is read.
        /// </summary>
        [XmlIgnore()]
        public bool shipmentDestinationTypeSpecified { get; set; }

        [XmlArrayItem("Package", IsNullable = false)]
        [XmlArray(Order = 5)]
        public Package[] PackageArray { get; set; }
    }

    /// <summary>
    /// The address elements use the SharedObjects namespace even though the enclosing
    /// ShipmentLocation is in the service namespace.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/")]
    [Serializable]
    public class ShipToAddress
    {
        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 0)]
        public string address1 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 1)]
        public string address2 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 2)]
        public string address3 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 3)]
        public string address4 { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 4)]
        public string city { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 5)]
        public string region { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 6)]
        public string postalCode { get; set; }

        [XmlElement(Namespace = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/", Order = 7)]
        public string country { get; set; }
    }
}
