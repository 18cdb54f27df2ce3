/*
 * Answers a PromoStandards order shipment notification request by calling an IBM i stored
 * procedure and turning its XML output into the contract's response objects. One connection first
 * runs a setup program through QCMDEXC and then calls PROMOSHIPR with the caller's id, password
 * and reference number. The procedure hands back status, completion flag, order number and an XML
 * payload through in/out parameters. After the connection is closed, the request fields and the
 * returned status are checked, and each failed check returns a response carrying one errorMessage.
 * A complete shipment becomes one notification holding one sales order, one shipment location and
 * its packages with their items; otherwise a single NOT SHIPPED placeholder is returned.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Configuration;
using System.Xml;
using PromoStandards.OrderShipmentNotificationService.Contract.v1;
using IBM.Data.DB2.iSeries;

namespace CustomerOrderShipmentNotificationService
{
    /// <summary>
    /// Has no fields, so every call builds all of its own state and nothing is shared between
    /// requests.
    /// </summary>
    public class CustomerOrderShipmentNotificationService : PromoStandards.OrderShipmentNotificationService.Contract.v1.OrderShipmentNotificationService
    {
        /// <summary>
        /// Checks run in this order, and the first failure returns: database error 999, missing or
        /// partial credentials, procedure status 100, wsVersion, reference number, then procedure
        /// statuses 105 and 301. Only iDB2Exception is caught, so failures in the cast, XML parsing
        /// or number parsing propagate to the caller.
        /// </summary>
        public GetOrderShipmentNotificationResponse getOrderShipmentNotification(GetOrderShipmentNotificationRequest request)
        {
            // These error objects are rebuilt on every call and assigned by reference to
            // response.errorMessage.
            GetOrderShipmentNotificationResponse response = new GetOrderShipmentNotificationResponse();
            errorMessage customerIdNotFound = new errorMessage();
            customerIdNotFound.code = 100;
            customerIdNotFound.description = "Customer ID not found";
            errorMessage credentialsFailed = new errorMessage();
            credentialsFailed.code = 105;
            credentialsFailed.description = "Authentication Credentials failed";
            errorMessage credentialsRequired = new errorMessage();
            credentialsRequired.code = 110;
            credentialsRequired.description = "Authentication Credentials required";
            errorMessage wsVersionNotFound = new errorMessage();
            wsVersionNotFound.code = 115;
            wsVersionNotFound.description = "wsVersion not found";
            errorMessage queryTypeOneOnly = new errorMessage();
            queryTypeOneOnly.code = 300;
            queryTypeOneOnly.description = "queryType 1 only";
            errorMessage referenceNumberNotFound = new errorMessage();
            referenceNumberNotFound.code = 301;
            referenceNumberNotFound.description = "referenceNumber(PONumber) not found";
            errorMessage shipmentDateTimeStampInvalid = new errorMessage();
            shipmentDateTimeStampInvalid.code = 302;
            shipmentDateTimeStampInvalid.description = "shipmentDateTimeStamp is incorrect or is an invalid date range";
            errorMessage referenceNumberRequired = new errorMessage();
            referenceNumberRequired.code = 1;
            referenceNumberRequired.description = "Reference Number is Required";
            // These locals are filled from the procedure's output parameters inside the try block.
            // They are only read after it when no exception occurred.
            string ConoNbr = null;
            string Status = null;
            string CompleteShipment = null;
            string RtnData1 = null;
            string strWCALibrary = ConfigurationManager.AppSettings["WCALibrary"];

            // The connection is created outside the try block, so a missing PROD_ConnectionString
            // entry fails here without the 999 response.
            iDB2Connection connection = new iDB2Connection(WebConfigurationManager.ConnectionStrings["PROD_ConnectionString"].ConnectionString);
            
            try
            {
                string environment = ConfigurationManager.AppSettings["Environment"];

                connection.Open();
                // If environment were X, this string would be call QGPL/WASC000 Parm('X'), which
                // is 27 characters long.
                string LibandPGM = "call QGPL/WASC000 Parm('" + environment + "')";
                int LibandPGMLen = LibandPGM.Length;
                // QCMDEXC takes the command text and its length as a decimal with five fraction
                // digits, so 27 is sent as 0000000027.00000. Quotes are doubled only to embed the
                // text in the SQL literal, and the length is taken before doubling because the
                // database collapses them back.
                string cmdLibandPGM = "CALL QSYS.QCMDEXC ('" + LibandPGM.Replace("'", "''") + "', " + LibandPGMLen.ToString("0000000000.00000") + ")";
                iDB2Command cmd = new iDB2Command(cmdLibandPGM, connection);
                // Runs the setup program first, on the same connection that then calls PROMOSHIPR.
                cmd.ExecuteNonQuery();

                // The library name comes from configuration and is prefixed to the procedure name;
                // for example, LIB gives LIB.PROMOSHIPR.
                iDB2Command cmd1 = new iDB2Command(strWCALibrary + ".PROMOSHIPR", connection);
                cmd1.CommandType = CommandType.StoredProcedure;
                // Every parameter is InputOutput, so the procedure can read it and overwrite it.
                // The Char sizes fix the width of each value.
                cmd1.Parameters.Add("@CUSTOMER", iDB2DbType.Char, 20);
                cmd1.Parameters["@CUSTOMER"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@CUSTOMER"].Value = request.id;
                cmd1.Parameters.Add("@PASSWORD", iDB2DbType.Char, 20);
                cmd1.Parameters["@PASSWORD"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@PASSWORD"].Value = request.password;
                cmd1.Parameters.Add("@SEARCHPO", iDB2DbType.Char, 20);
                cmd1.Parameters["@SEARCHPO"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@SEARCHPO"].Value = request.referenceNumber;
                cmd1.Parameters.Add("@CONUMBER", iDB2DbType.Char, 7);
                cmd1.Parameters["@CONUMBER"].Direction = ParameterDirection.InputOutput;
                // This is the four-letter text null, not a database null; the procedure's output
                // replaces it.
                cmd1.Parameters["@CONUMBER"].Value = "null";
                cmd1.Parameters.Add("@STATUS", iDB2DbType.Char, 3);
                cmd1.Parameters["@STATUS"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@STATUS"].Value = "null";
                cmd1.Parameters.Add("@STATUSID", iDB2DbType.Integer);
                cmd1.Parameters["@STATUSID"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@STATUSID"].Value = 70;
                cmd1.Parameters.Add("@COMPLETESHIP", iDB2DbType.Char, 1);
                cmd1.Parameters["@COMPLETESHIP"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@COMPLETESHIP"].Value = "null";
                // Each of the ten return buffers holds up to 32766 characters.
                cmd1.Parameters.Add("@RTNDATA1", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA1"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA1"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA2", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA2"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA2"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA3", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA3"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA3"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA4", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA4"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA4"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA5", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA5"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA5"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA6", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA6"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA6"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA7", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA7"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA7"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA8", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA8"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA8"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA9", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA9"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA9"].Value = "null";
                cmd1.Parameters.Add("@RTNDATA10", iDB2DbType.Char, 32766);
                cmd1.Parameters["@RTNDATA10"].Direction = ParameterDirection.InputOutput;
                cmd1.Parameters["@RTNDATA10"].Value = "null";
                cmd1.ExecuteNonQuery();

                // After ExecuteNonQuery the output values sit in the Parameters collection. A
                // DBNull value turns into an empty string through ToString.
                ConoNbr = cmd1.Parameters["@CONUMBER"].Value.ToString();
                Status = cmd1.Parameters["@STATUS"].Value.ToString();
                // A DBNull or non-Int32 value here throws InvalidCastException, which the catch
                // below does not handle.
                int StatusID = (int)cmd1.Parameters["@STATUSID"].Value;
                CompleteShipment = cmd1.Parameters["@COMPLETESHIP"].Value.ToString();
                // RtnData1 holds the XML that is parsed only when the shipment is complete.
                RtnData1 = cmd1.Parameters["@RTNDATA1"].Value.ToString();
            }
            catch (iDB2Exception)
            {
                // Any database error, whether at open, setup or procedure call, gives the same
                // generic 999 response before any request field is checked.
                response.errorMessage = new errorMessage { code = 999, description = "General Error - Contact the System Service Provider" };
                return response;
            }
            finally
            {
                // Runs on success, on exception and after the early return in the catch, so the
                // connection is closed before any response is built.
                connection.Close();
            }

            // Both credentials null gives 110; an id with no password gives 105. A null id with a
            // password present is not caught here and falls through to the status checks.
            if (request.id == null && request.password == null)
            {
                response.errorMessage = credentialsRequired;
                return response;
            }
            if (request.id != null && request.password == null)
            {
                response.errorMessage = credentialsFailed;
                return response;
            }
            // Status is the procedure's three-character code, compared as exact text.
            if (Status == "100")
            {
                response.errorMessage = customerIdNotFound;
                return response;
            }
            // Only the exact string 1.0.0 passes; null or any other spelling gives 115.
            if (request.wsVersion != "1.0.0")
            {
                response.errorMessage = wsVersionNotFound;
                return response;
            }
            // Only null is rejected; an empty reference number passes this check.
            if (request.referenceNumber == null)
            {
                response.errorMessage = referenceNumberRequired;
                return response;
            }
            if (Status == "100")
            {
                response.errorMessage = customerIdNotFound;
                return response;
            }
            // 105 from the procedure means the procedure rejected the credentials.
            if (Status == "105")
            {
                response.errorMessage = credentialsFailed;
                return response;
            }
            // 301 means the procedure found no order for the reference number.
            if (Status == "301")
            {
                response.errorMessage = referenceNumberNotFound;
                return response;
            }
            // Only the exact text 1 marks the shipment complete; an empty or any other value means
            // not complete.
            bool CompleteOrder = CompleteShipment == "1";
            OrderShipmentNotification orderShipmentNotification = new OrderShipmentNotification();
            orderShipmentNotification.complete = CompleteOrder;
            // For an incomplete shipment the response carries one placeholder notification, with
            // NOT SHIPPED as its purchase order number and no sales orders.
            if (!orderShipmentNotification.complete)
            {
                OrderShipmentNotification orderShipmentNotification1 = new OrderShipmentNotification();
                orderShipmentNotification1.purchaseOrderNumber = "NOT SHIPPED";
                orderShipmentNotification1.complete = false;
                OrderShipmentNotification[] OrderShipmentNotificationArray = new OrderShipmentNotification[1] { orderShipmentNotification1 };
                response.OrderShipmentNotificationArray = OrderShipmentNotificationArray;
            }

            if (orderShipmentNotification.complete)
            {
                XmlDocument RtnXMLDoc = new XmlDocument();
                // With no resolver set, LoadXml does not fetch external DTDs or entities named in
                // the payload.
                RtnXMLDoc.XmlResolver = null;
                RtnXMLDoc.LoadXml(RtnData1);

                // GetElementsByTagName searches the whole document, so index 0 is the first match
                // anywhere. A missing tag makes the indexer return null, and InnerText then throws
                // NullReferenceException.
                XmlNodeList ShipLocationID = RtnXMLDoc.GetElementsByTagName("id");
                string ShipLocationIDValue = ShipLocationID[0].InnerText;
                XmlNodeList SFAddress1 = RtnXMLDoc.GetElementsByTagName("sfaddress1");
                string SFAddress1Value = SFAddress1[0].InnerText;
                XmlNodeList SFAddress2 = RtnXMLDoc.GetElementsByTagName("sfaddress2");
                string SFAddress2Value = SFAddress2[0].InnerText;
                XmlNodeList SFCity = RtnXMLDoc.GetElementsByTagName("sfcity");
                string SFCityValue = SFCity[0].InnerText;
                XmlNodeList SFRegion = RtnXMLDoc.GetElementsByTagName("sfregion");
                string SFRegionValue = SFRegion[0].InnerText;
                XmlNodeList SFPostalCode = RtnXMLDoc.GetElementsByTagName("sfpostalcode");
                string SFPostalCodeValue = SFPostalCode[0].InnerText;
                XmlNodeList STAddress1 = RtnXMLDoc.GetElementsByTagName("staddress1");
                string STAddress1Value = STAddress1[0].InnerText;
                XmlNodeList STAddress2 = RtnXMLDoc.GetElementsByTagName("staddress2");
                string STAddress2Value = STAddress2[0].InnerText;
                XmlNodeList STAddress3 = RtnXMLDoc.GetElementsByTagName("staddress3");
                string STAddress3Value = STAddress3[0].InnerText;
                XmlNodeList STAddress4 = RtnXMLDoc.GetElementsByTagName("staddress4");
                string STAddress4Value = STAddress4[0].InnerText;
                XmlNodeList STCity = RtnXMLDoc.GetElementsByTagName("stcity");
                string STCityValue = STCity[0].InnerText;
                XmlNodeList STRegion = RtnXMLDoc.GetElementsByTagName("stregion");
                string STRegionValue = STRegion[0].InnerText;
                XmlNodeList STPostalCode = RtnXMLDoc.GetElementsByTagName("stpostalcode");
                string STPostalCodeValue = STPostalCode[0].InnerText;
                XmlNodeList STCountry = RtnXMLDoc.GetElementsByTagName("stcountry");
                string STCountryValue = STCountry[0].InnerText;

                // The package array is sized from the match count, so zero ShippedPackage elements
                // give an empty array.
                XmlNodeList ShippedPackage = RtnXMLDoc.GetElementsByTagName("ShippedPackage");
                Package[] PackageArray = new Package[ShippedPackage.Count];
                for (int j = 0; j < ShippedPackage.Count; j++)
                {
                    XmlNode ShippedPackageNode = ShippedPackage[j];
                    PackageArray[j] = new Package();
                    // The indexer returns the first direct child element of that name, or null if
                    // none exists, which then throws on InnerText.
                    PackageArray[j].id = ShippedPackageNode["packageID"].InnerText;
                    PackageArray[j].trackingNumber = ShippedPackageNode["trackingNumber"].InnerText;

                    // The text must be exactly six digits, two-digit year first; the two-digit
                    // year is expanded by the invariant calendar's century rule. The result has
                    // DateTimeKind.Unspecified.
                    DateTime shipmentDate = DateTime.ParseExact(ShippedPackageNode["shipmentDate"].InnerText, "yyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                    // An Unspecified time is treated as server-local. On a server at UTC-5,
                    // midnight becomes 05:00 UTC.
                    PackageArray[j].shipmentDate = shipmentDate.ToUniversalTime();

                    // Units are fixed to inches and pounds, not read from the XML.
                    PackageArray[j].dimUOM = dimUOMType.Inches;
                    // decimal.Parse uses the current culture, so 12.5 fails where the decimal
                    // separator is a comma.
                    PackageArray[j].length = decimal.Parse(ShippedPackageNode["length"].InnerText);
                    PackageArray[j].width = decimal.Parse(ShippedPackageNode["width"].InnerText);
                    PackageArray[j].height = decimal.Parse(ShippedPackageNode["height"].InnerText);
                    PackageArray[j].weightUOM = weightUOMType.Pounds;
                    PackageArray[j].weight = decimal.Parse(ShippedPackageNode["weight"].InnerText);
                    PackageArray[j].carrier = ShippedPackageNode["carrier"].InnerText;
                    PackageArray[j].shipmentMethod = ShippedPackageNode["shipMethod"].InnerText;
                    // Account and terms are constant text for every package.
                    PackageArray[j].shippingAccount = "NA";
                    PackageArray[j].shipmentTerms = "Agreed upon";

                    // SelectNodes("Item") matches only direct Item children of this package,
                    // unlike the document-wide tag searches above.
                    XmlNodeList ItemInShippedPackage = ShippedPackageNode.SelectNodes("Item");
                    Item[] ItemArray = new Item[ItemInShippedPackage.Count];
                    for (int k = 0; k < ItemInShippedPackage.Count; k++)
                    {
                        XmlNode ItemInShippedPackageNode = ItemInShippedPackage[k];
                        ItemArray[k] = new Item();
                        ItemArray[k].supplierPartId = ItemInShippedPackageNode["partID"].InnerText;
                        ItemArray[k].purchaseOrderLineNumber = ItemInShippedPackageNode["poline"].InnerText;
                        ItemArray[k].quantity = decimal.Parse(ItemInShippedPackageNode["quantity"].InnerText);
                    }
                    PackageArray[j].ItemArray = ItemArray;
                }
                

                // Ship-from country is fixed to USA, while ship-to country comes from the XML.
                ShipFromAddress shipFromAddress = new ShipFromAddress();
                shipFromAddress.address1 = SFAddress1Value;
                // An empty address line leaves the property null instead of setting it to an empty
                // string.
                if (SFAddress2Value != "") { shipFromAddress.address2 = SFAddress2Value; }
                shipFromAddress.city = SFCityValue;
                shipFromAddress.region = SFRegionValue;
                shipFromAddress.postalCode = SFPostalCodeValue;
                shipFromAddress.country = "USA";

                ShipToAddress shipToAddress = new ShipToAddress();
                shipToAddress.address1 = STAddress1Value;
                if (STAddress2Value != "") { shipToAddress.address2 = STAddress2Value; }
                if (STAddress3Value != "") { shipToAddress.address3 = STAddress3Value; }
                if (STAddress4Value != "") { shipToAddress.address4 = STAddress4Value; }
                shipToAddress.city = STCityValue;
                shipToAddress.region = STRegionValue;
                shipToAddress.postalCode = STPostalCodeValue;
                shipToAddress.country = STCountryValue;

                // XmlSerializer writes an enum value with a companion Specified flag only when the
                // flag is true, so shipmentDestinationTypeSpecified is set.
                ShipmentLocation[] ShipmentLocationArray = new ShipmentLocation[1]{
                    new ShipmentLocation{id=ShipLocationIDValue, complete=true, ShipFromAddress=shipFromAddress, ShipToAddress=shipToAddress,shipmentDestinationType=shipmentDestinationTypeType.Commercial,shipmentDestinationTypeSpecified=true,PackageArray=PackageArray}};
                
                // The sales order number is the seven-character @CONUMBER output.
                SalesOrder[] SalesOrderArray = new SalesOrder[1]{
                    new SalesOrder{salesOrderNumber=ConoNbr,complete=true,ShipmentLocationArray=ShipmentLocationArray}
                };

                // The purchase order number echoes the request's reference number, not a value
                // from the procedure.
                OrderShipmentNotification[] OrderShipmentNotificationArray = new OrderShipmentNotification[1]{
                    new OrderShipmentNotification{purchaseOrderNumber=request.referenceNumber,complete=true,SalesOrderArray=SalesOrderArray}
                };

                response.OrderShipmentNotificationArray = OrderShipmentNotificationArray;
                
                
            }


            // On the incomplete path, the response holds only the placeholder array and no
            // errorMessage.
            return response;
        }
    }
}
