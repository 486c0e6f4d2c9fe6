/*
 * Finds the members of a RESTful activity's parameter tree in either of two layouts: a
 * "restfulServiceInput" parameter, whose settings are mapped to a general service design variable,
 * or the design-time "restfulService" parameter. GetWebServiceMember supplies the WebServiceId
 * member, and the encrypt and decrypt methods pass its value to PasswordEncryption together with
 * the security key. Decryption therefore needs the same web service id and key that were used for
 * encryption. Both methods walk each header's JsonWebSignature/CertificatePassword member and
 * rewrite its value in place. ConvertParametersToXml serializes a parameters object and drops its
 * xsd and xsi namespace declarations.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Integration.Common.Xml;
using System.Linq;
using System.Xml;

namespace DalsaTix.Core.Model.Integration.Restful
{
    /// <summary>
    /// Helper
    /// </summary>
    public static class RestfulServiceHelper
    {
        /// <summary>
        /// Checks if it is execute Restful service method.
        /// </summary>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>True or False</returns>
        public static bool IsExecuteRestfulServiceMethod(string methodName)
        {
            // The comparison is exact and case-sensitive, and only these two method names return
            // true.
            if (methodName == "ExecuteRestfulWebService" || methodName == "ExecuteRestfulWebService2")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the Web Service member.
        /// </summary>
        /// <param name="parameterEntity">The parameter entity.</param>
        /// <returns>Web Service member</returns>
        public static Member GetWebServiceMember(ParameterCollection parameterEntity)
        {
            ArgumentValidator.ValidateForNotNull("parameterEntity", parameterEntity);
            Member memberWebService;

            //restfulServiceInput parameter is used to fetch restful service details from a general service design variable
            var serviceInputParameter = parameterEntity.SingleOrDefault(param => param.Name == "restfulServiceInput");
            // SingleOrDefault throws if more than one parameter carries the name, so parameter
            // names must be unique. When none is found, the design-time "restfulService" layout is
            // read instead.
            if (serviceInputParameter != null)
            {
                //RestfulServiceInput (Restful Service Input) - Restful Service Settings parameter is mapped to a general service design variable
                memberWebService = serviceInputParameter.Member.Find(x => x.Name == "RestfulService").SubMember
                                    .FirstOrDefault(member => member.Name == "WebServiceId");
            }
            else
            {
                //restfulService parameter is used to save the RESTful service settings during design time)
                memberWebService = parameterEntity.SingleOrDefault(param => param.Name == "restfulService")
                                                 .Member.FirstOrDefault(member => member.Name == "WebServiceId");
            }

            // This can be null when no WebServiceId member exists under the chosen parent.
            return memberWebService;
        }

        /// <summary>
        /// Gets the restful param members.
        /// </summary>
        /// <param name="paramMappings">The param mappings.</param>
        public static void GetRestfulParamMembers(ParameterCollection paramMappings, ref MemberCollection memberInputVariables, ref Member memberRequestData, ref Member memberUri)
        {
            // The three ref arguments are overwritten, not read, and all three are filled from the
            // same layout that is chosen below.
            ArgumentValidator.ValidateForNotNull("paramMappings", paramMappings);
            var restfulInputParam = paramMappings.SingleOrDefault(param => param.Name == "restfulServiceInput");
            Parameter restfulParam;

            // In the design-time layout, input variables come from a separate "inputs" parameter,
            // and Uri and Request sit directly under "restfulService".
            if (restfulInputParam == null)
            {
                restfulParam = paramMappings.SingleOrDefault(param => param.Name == "restfulService");
                memberInputVariables = paramMappings.SingleOrDefault(param => param.Name == "inputs").Member;
                memberUri = restfulParam.Member.FirstOrDefault(member => member.Name == "Uri");
                memberRequestData = restfulParam.Member.FirstOrDefault(member => member.Name == "Request");
            }
            else
            {
                // In the input layout, Uri and Request sit one level deeper, under the
                // RestfulService member. The input variables are the sub-members of
                // RequestParametersAndHeaders.
                Member memberRestfulService = restfulInputParam.Member.Find(x => x.Name == "RestfulService");
                memberUri = memberRestfulService.SubMember.FirstOrDefault(member => member.Name == "Uri");
                memberInputVariables = restfulInputParam.Member.Find(x => x.Name == "RequestParametersAndHeaders").SubMember;
                memberRequestData = memberRestfulService.SubMember.FirstOrDefault(member => member.Name == "Request");
            }
        }

        /// <summary>
        /// Encrypts the certificate password in execute restful activity.
        /// </summary>
        /// <param name="parameterEntity">The parameters entity.</param>
        /// <param name="securityKey">The security key.</param>
        public static void EncryptRestfulActivityCertificatePassword(parameters parameterEntity, string securityKey)
        {
            ArgumentValidator.ValidateForNotNull("parameterEntity", parameterEntity);
            // The web service id value takes part in the encryption, so the decrypt method must
            // resolve the same id for the password to round-trip.
            Member memberWebService = GetWebServiceMember(parameterEntity.param);
            // Headers are read only from the "restfulServiceInput" layout.
            Member requestHeader = parameterEntity.param.SingleOrDefault(param => param.Name == "restfulServiceInput")
                                    .Member.Find(x => x.Name == "RequestParametersAndHeaders");
            // Each header member is checked on its own, and headers without a JsonWebSignature
            // sub-member are skipped.
            if (requestHeader.SubMember.Count > 0)
            {
                foreach (Member headerMember in requestHeader.SubMember)
                {
                    Member jsonWebSignature = headerMember.SubMember.Find(x => x.Name == "JsonWebSignature");
                    if (jsonWebSignature != null)
                    {
                        Member certificatePassword = jsonWebSignature.SubMember.Find(x => x.Name == "CertificatePassword");
                        // Blank or whitespace-only passwords are left unchanged, so nothing is
                        // encrypted for an empty entry.
                        if (certificatePassword != null && !string.IsNullOrWhiteSpace(certificatePassword.Value))
                        {
                            // The value is replaced in the caller's tree. Running this method
                            // twice on the same parameters would encrypt the already encrypted
                            // text again.
                            certificatePassword.Value = PasswordEncryption.Encrypt(certificatePassword.Value, memberWebService.Value, securityKey);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts the certificate password.
        /// </summary>
        /// <param name="parameterEntity">The parameters entity.</param>
        /// <param name="securityKey">The security key.</param>
        public static void DecryptRestfulActivityCertificatePassword(parameters parameterEntity, string securityKey)
        {
            ArgumentValidator.ValidateForNotNull("parameterEntity", parameterEntity);
            Member memberWebService = GetWebServiceMember(parameterEntity.param);
            Parameter restfulInputParam = parameterEntity.param.SingleOrDefault(param => param.Name == "restfulServiceInput");
            // For the design-time "restfulService" layout, this method returns without changing
            // anything.
            if (restfulInputParam != null)
            {
                Member requestHeader = restfulInputParam.Member.Find(x => x.Name == "RequestParametersAndHeaders");
                // A missing RequestParametersAndHeaders member or an empty header list leaves the
                // parameters untouched.
                if (requestHeader != null && requestHeader.SubMember.Count > 0)
                {
                    foreach (Member headerMember in requestHeader.SubMember)
                    {
                        Member jsonWebSignature = headerMember.SubMember.Find(x => x.Name == "JsonWebSignature");
                        if (jsonWebSignature != null)
                        {
                            Member certificatePassword = jsonWebSignature.SubMember.Find(x => x.Name == "CertificatePassword");
                            if (certificatePassword != null && !string.IsNullOrWhiteSpace(certificatePassword.Value))
                            {
                                // This reverses the encryption only when the web service id and
                                // security key match those used by
                                // EncryptRestfulActivityCertificatePassword.
                                certificatePassword.Value = PasswordEncryption.DecryptPassword(certificatePassword.Value, memberWebService.Value, securityKey);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the parameters to XML.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public static string ConvertParametersToXml(parameters parameters)
        {
            // The object is serialized to XML text, parsed back into a document, and the first
            // "parameters" element at any depth is selected.
            XmlNode outputNode = XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters)).SelectSingleNode("//parameters");
            XmlAttribute xmlnsOldXSD = outputNode.Attributes["xmlns:xsd"];
            XmlAttribute xmlnsOldXSI = outputNode.Attributes["xmlns:xsi"];
            // Removing the namespace declarations keeps them out of the returned fragment's root
            // element.
            outputNode.Attributes.Remove(xmlnsOldXSD);
            outputNode.Attributes.Remove(xmlnsOldXSI);

            return outputNode.OuterXml.ToString();
        }
    }
}
