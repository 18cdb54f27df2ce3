/*
 * Hosts the real service in-process once for the whole test class, then posts hand-built SOAP 1.1
 * envelopes to it over HTTP and checks the parsed response XML. The tests cover a shipped order
 * with packages and items, an unshipped order, a database that cannot be reached (the data file
 * WCALIB.xml is moved away from the test's base directory), the element order of a serialized
 * request, and refused requests with their error codes. Every request is checked through
 * errorMessage and OrderShipmentNotificationArray in the response body.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;
using System.Xml.Linq;
using PromoStandards.OrderShipmentNotificationService.Contract.v1;
using Xunit;

namespace OrderShipmentNotificationService.Tests
{
    public sealed class ServiceHostFixture : IDisposable
    {
        private readonly ServiceHost host = new ServiceHost(typeof(CustomerOrderShipmentNotificationService.CustomerOrderShipmentNotificationService));

        public ServiceHostFixture()
        {
            // Port 0 makes the OS pick a free port. The listener is stopped straight away so that
            // the service host can bind that port itself.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Address = "http://127.0.0.1:" + port + "/OrderShipmentNotificationService.svc";
            // BasicHttpBinding takes plain SOAP 1.1 over HTTP, which is the envelope, namespace
            // and text/xml content type that Post sends.
            host.AddServiceEndpoint(typeof(PromoStandards.OrderShipmentNotificationService.Contract.v1.OrderShipmentNotificationService), new BasicHttpBinding(), Address);
            // xUnit builds this fixture once for the class through IClassFixture, so the host is
            // listening before the first test runs and serves every test in the class.
            host.Open();
        }

        public string Address { get; }

        public void Dispose()
        {
            // Runs after the last test of the class, which releases the port.
            host.Close();
        }
    }

    public class GetOrderShipmentNotificationTests : IClassFixture<ServiceHostFixture>
    {
        /// <summary>
        /// This is the SOAP 1.1 envelope namespace. Shared holds wsVersion, id, password, the
        /// address fields and errorMessage, while Ns holds the operation's own elements.
        /// </summary>
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/";
        private static readonly XNamespace Shared = "http://www.promostandards.org/WSDL/OrderShipmentNotificationService/1.0.0/SharedObjects/";
        private readonly string address;

        public GetOrderShipmentNotificationTests(ServiceHostFixture fixture)
        {
            address = fixture.Address;
        }

        // Posts the request as a PromoStandards client sends it and returns the response element.
        private XElement Post(string wsVersion, string id, string password, string referenceNumber)
        {
            // A null argument leaves its element out altogether, because XElement skips null
            // content. This is how the theory below sends requests with no id, no password or no
            // referenceNumber. queryType is always "1".
            XElement request = new XElement(Ns + "GetOrderShipmentNotificationRequest",
                new XElement(Shared + "wsVersion", wsVersion),
                id == null ? null : new XElement(Shared + "id", id),
                password == null ? null : new XElement(Shared + "password", password),
                new XElement(Ns + "queryType", "1"),
                referenceNumber == null ? null : new XElement(Ns + "referenceNumber", referenceNumber));
            using (WebClient client = new WebClient())
            {
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                // On a SOAP 1.1 binding, WCF chooses the operation from this header, whose value
                // is quoted as SOAP 1.1 requires.
                client.Headers["SOAPAction"] = "\"getOrderShipmentNotification\"";
                string envelope = new XElement(Soap + "Envelope", new XElement(Soap + "Body", request)).ToString();
                // UploadString throws a WebException on an error HTTP status such as a fault's
                // 500. The error-code tests therefore pass only when refusals come back as a
                // normal response that carries errorMessage.
                return XElement.Parse(client.UploadString(address, envelope)).Element(Soap + "Body").Element(Ns + "GetOrderShipmentNotificationResponse");
            }
        }

        // Posts the sample customer's PO and returns the one OrderShipmentNotification answered, with no errorMessage.
        private XElement PostForNotification(string referenceNumber)
        {
            XElement response = Post("1.0.0", "DIST01", "Pa55word", referenceNumber);
            Assert.Null(response.Element(Shared + "errorMessage"));
            // Single throws unless there is exactly one notification.
            return response.Element(Ns + "OrderShipmentNotificationArray").Elements(Ns + "OrderShipmentNotification").Single();
        }

        [Fact]
        public void ShippedOrderAnswersItsShipmentWithPackagesAndItems()
        {
            XElement notification = PostForNotification("PO1001");
            Assert.Equal("PO1001", (string)notification.Element(Ns + "purchaseOrderNumber"));
            Assert.Equal("true", (string)notification.Element(Ns + "complete"));
            XElement salesOrder = notification.Element(Ns + "SalesOrderArray").Elements(Ns + "SalesOrder").Single();
            Assert.Equal("0712345", (string)salesOrder.Element(Ns + "salesOrderNumber"));
            XElement location = salesOrder.Element(Ns + "ShipmentLocationArray").Elements(Ns + "ShipmentLocation").Single();
            Assert.Equal("1", (string)location.Element(Ns + "id"));
            Assert.Equal("Commercial", (string)location.Element(Ns + "shipmentDestinationType"));
            XElement shipFrom = location.Element(Ns + "ShipFromAddress");
            Assert.Equal("100 Factory Road", (string)shipFrom.Element(Shared + "address1"));
            // An empty address line is expected to be left out, not sent as an empty element.
            Assert.Null(shipFrom.Element(Shared + "address2"));
            Assert.Equal("Lancaster", (string)shipFrom.Element(Shared + "city"));
            Assert.Equal("USA", (string)shipFrom.Element(Shared + "country"));
            XElement shipTo = location.Element(Ns + "ShipToAddress");
            Assert.Equal("Suite 4", (string)shipTo.Element(Shared + "address3"));
            Assert.Null(shipTo.Element(Shared + "address4"));
            Assert.Equal("80202", (string)shipTo.Element(Shared + "postalCode"));

            XElement[] packages = location.Element(Ns + "PackageArray").Elements(Ns + "Package").ToArray();
            Assert.Equal(new[] { "PKG1", "PKG2" }, packages.Select(p => (string)p.Element(Ns + "id")));
            // Local mode converts any offset in the text to local time. DateTime equality compares
            // ticks only, so the expected value is local midnight.
            Assert.Equal(new DateTime(2026, 12, 1), XmlConvert.ToDateTime((string)packages[0].Element(Ns + "shipmentDate"), XmlDateTimeSerializationMode.Local));
            Assert.Equal("5.5", (string)packages[0].Element(Ns + "weight"));
            Assert.Equal("Ground", (string)packages[0].Element(Ns + "shipmentMethod"));
            XElement[] items = packages[0].Element(Ns + "ItemArray").Elements(Ns + "Item").ToArray();
            Assert.Equal(new[] { "MUG-11-WHT", "PEN-BLK" }, items.Select(i => (string)i.Element(Ns + "supplierPartId")));
            // Each item's line number and quantity must line up, in order, with its part id.
            Assert.Equal(new[] { "1", "2" }, items.Select(i => (string)i.Element(Ns + "purchaseOrderLineNumber")));
            Assert.Equal(new[] { "24", "100" }, items.Select(i => (string)i.Element(Ns + "quantity")));
            // The second package must hold exactly one item.
            Assert.Single(packages[1].Element(Ns + "ItemArray").Elements(Ns + "Item"));
        }

        [Fact]
        public void OrderNotShippedAnswersNotShipped()
        {
            XElement notification = PostForNotification("PO1002");
            // For an order that is not shipped, the service puts this text where the PO number
            // would go and sets complete to false.
            Assert.Equal("NOT SHIPPED", (string)notification.Element(Ns + "purchaseOrderNumber"));
            Assert.Equal("false", (string)notification.Element(Ns + "complete"));
        }

        [Fact]
        public void UnreachableDatabaseAnswersGeneralError()
        {
            string dataSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WCALIB.xml");
            // With the file gone, the stub connection's Open throws iDB2Exception, which the
            // service must turn into code 999. xUnit runs one class's tests one at a time, so no
            // other test here sees the file missing.
            File.Move(dataSource, dataSource + ".away");
            try
            {
                XElement response = Post("1.0.0", "DIST01", "Pa55word", "PO1001");

                Assert.Null(response.Element(Ns + "OrderShipmentNotificationArray"));
                Assert.Equal(999, (int)response.Element(Shared + "errorMessage").Element(Shared + "code"));
            }
            finally
            {
                // Puts the file back even when an assertion fails, so later tests still have their
                // data.
                File.Move(dataSource + ".away", dataSource);
            }
        }

        [Fact]
        public void RequestWithoutShipmentDateSendsNoTimestamp()
        {
            // Serializes the request with XmlSerializer, as a client proxy would, without sending
            // it.
            TypedMessageConverter converter = TypedMessageConverter.Create(typeof(GetOrderShipmentNotificationRequest), "getOrderShipmentNotification", Ns.NamespaceName, new XmlSerializerFormatAttribute());
            GetOrderShipmentNotificationRequest request = new GetOrderShipmentNotificationRequest { wsVersion = "1.0.0", id = "DIST01", password = "Pa55word", referenceNumber = "PO1001" };

            XElement body = XElement.Parse(converter.ToMessage(request).ToString()).Descendants(Ns + "GetOrderShipmentNotificationRequest").Single();

            // queryType is written although the test never sets it. No element appears for a
            // shipment timestamp, so an unset timestamp is left out.
            Assert.Equal(new[] { "wsVersion", "id", "password", "queryType", "referenceNumber" }, body.Elements().Select(e => e.Name.LocalName));
        }

        /// <summary>
        /// Codes 100, 105 and 301 match the statuses the stub procedure sets for an unknown
        /// customer, a password mismatch and an unknown PO. A missing password is expected to give
        /// 105 just as a wrong one does. 110, 115 and 1 cover missing credentials, an unsupported
        /// wsVersion and a missing referenceNumber.
        /// </summary>
        [Theory]
        [InlineData("1.0.0", null, null, "PO1001", 110)]
        [InlineData("1.0.0", "DIST01", null, "PO1001", 105)]
        [InlineData("1.0.0", "DIST01", "wrong", "PO1001", 105)]
        [InlineData("1.0.0", "NOBODY", "Pa55word", "PO1001", 100)]
        [InlineData("2.0.0", "DIST01", "Pa55word", "PO1001", 115)]
        [InlineData("1.0.0", "DIST01", "Pa55word", null, 1)]
        [InlineData("1.0.0", "DIST01", "Pa55word", "PO9999", 301)]
        public void RefusedRequestAnswersItsErrorCode(string wsVersion, string id, string password, string referenceNumber, int code)
        {
            XElement response = Post(wsVersion, id, password, referenceNumber);

            Assert.Null(response.Element(Ns + "OrderShipmentNotificationArray"));
            // The cast to int needs the code element to hold a whole number, and it throws if
            // errorMessage or code is missing.
            Assert.Equal(code, (int)response.Element(Shared + "errorMessage").Element(Shared + "code"));
        }
    }
}
