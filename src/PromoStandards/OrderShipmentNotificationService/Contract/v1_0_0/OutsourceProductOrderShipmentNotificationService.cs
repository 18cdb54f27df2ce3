/*
 * Declares the WCF service contract and the XML-serialized enums and request and response
 * interfaces it uses. The enums share the service's XML namespace so that XmlSerializer writes
 * their values under it.
 */
namespace PromoStandards.OrderShipmentNotificationService.Contract.v1
{
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    public enum GetOrderShipmentNotificationRequestQueryType {
        /// <summary>
        /// XmlEnum makes Item1 serialize as 1. Since it is the only member, 1 is the only queryType
        /// value this enum accepts.
        /// </summary>
        [XmlEnumAttribute("1")]
        Item1,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    public enum dimUOMType {
        
        /// <summary>
        /// Without XmlEnum, the member name itself is the serialized text, such as Inches.
        /// </summary>
        Inches,
        
        Feet,
        
        mm,
        
        cm,
        
        Meters,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    public enum shipmentDestinationTypeType {
        
        Commercial,
        
        Residential,
        
        None,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/")]
    public enum weightUOMType {
        
        Ounces,
        
        Pounds,
        
        Grams,
        
        KG,
    }
    
    /// <summary>
    /// Holds the version and credentials that a request exposes.
    /// </summary>
    public interface IRequest {
        
        string wsVersion {
            get;
            set;
        }
        
        string id {
            get;
            set;
        }
        
        string password {
            get;
            set;
        }
    }

    /// <summary>
    /// Has no members of its own; the type parameter only ties a request type to its response type.
    /// </summary>
    public interface IRequest<TResponse> : IRequest {
    }

    public interface IResponse {
    }

    /// <summary>
    /// Endpoint configuration has to name the contract with exactly this ConfigurationName string.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/", ConfigurationName="PromoStandards.OrderShipmentNotificationService.Contract.v1_0_0.OrderShipmentNot" +
        "ificationService")]
    public interface OrderShipmentNotificationService
    {
        /// <summary>
        /// XmlSerializerFormat makes WCF use XmlSerializer, so the XmlType and XmlEnum attributes
        /// above take effect. The Action value is the SOAP action that routes calls to this
        /// operation.
        /// </summary>
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.OperationContractAttribute(Action="getOrderShipmentNotification")]
        PromoStandards.OrderShipmentNotificationService.Contract.v1.GetOrderShipmentNotificationResponse getOrderShipmentNotification(PromoStandards.OrderShipmentNotificationService.Contract.v1.GetOrderShipmentNotificationRequest request);
    }
}
