/*
 * Covers three paths: DotNetController building an SDK JSON payload for a method that returns an
 * array of a class from a second uploaded library, EmailProcessor parsing a host:port SMTP
 * setting, and EmailProcessor embedding an HTML mail's local images before sending to a pickup
 * directory. The uploads compile to DLLs beside the controller's assembly. The mail test writes
 * its files under a new temp folder and deletes it afterwards.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Net.Mail;
using DalsaTix.Core;
using DalsaTix.Core.Email;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Enumerations;
using Microsoft.CSharp;
using Xunit;

namespace Tests.Core
{
    public class DotNetPayloadAndMailImageTests
    {
        // A library beside the server's one, and a component that returns an array of its class.
        private static string Upload(string source, params string[] references)
        {
            // The name is kept without an extension because it also becomes the namespace wherever
            // the source says LIB, and later uploads use it as a reference name.
            string name = "Uploaded" + Guid.NewGuid().ToString("N");
            string folder = Path.GetDirectoryName(typeof(DotNetController).Assembly.Location);
            var parameters = new CompilerParameters { OutputAssembly = Path.Combine(folder, name + ".dll") };
            // Each reference is read as the name of an earlier upload in the same folder, with
            // .dll appended.
            parameters.ReferencedAssemblies.AddRange(references.Select(r => Path.Combine(folder, r + ".dll")).ToArray());
            using (var provider = new CSharpCodeProvider())
            {
                // Every LIB in the source is replaced by the generated name, so a library's
                // namespace equals its file name.
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, source.Replace("LIB", name));
                Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
            }

            return name;
        }

        [Fact]
        public void AMethodReturningAnArrayOfAReferencedClassGetsItsCollectionAsTheReturnSample()
        {
            // The library declares Order and a separate OrderCollection class, and the payload's
            // return sample turns out to be that collection class.
            string library = Upload("namespace LIB { public class Order { public string Number; } public class OrderCollection { public int Count; } }");
            string component = Upload(
                "namespace Uploaded { public class Orders { public " + library + ".Order[] List() { return null; } } }",
                library);

            // ComponentId needs the .dll extension here, because Upload returns the bare name.
            var payload = new DotNetController().GenerateSdkJsonPayloadForMethod(new ClrComponentMethod
            {
                CompleteReferenceType = (short)CompleteReferenceType.FileSystem,
                ComponentId = component + ".dll",
                TypeId = "Uploaded.Orders",
                MethodId = "List",
                DuplicateMethodNumber = 1
            });

            // The return sample sits under the key d of MethodReturnParameterInstance.
            Assert.Equal(library + ".OrderCollection", payload.MethodReturnParameterInstance["d"].GetType().FullName);
        }

        [Fact]
        public void ThePortOfAnSmtpServerOutOfRangeIsReportedAsOutOfRange()
        {
            string server = null;
            // The call is expected to throw, so the ref values are never read back.
            int port = 25;

            // 70000 is above 65535, the largest TCP port, so the port part is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => new EmailProcessor().SetSMTPServerAndPort("mail.example.com:70000", ref server, ref port));
        }

        [Fact]
        public void PngAndSingleQuotedImagesOfAnHtmlMailAreEmbedded()
        {
            string folder = Path.Combine(Path.GetTempPath(), "mend182h6" + Guid.NewGuid().ToString("N"));
            string pickup = Path.Combine(folder, "pickup");
            Directory.CreateDirectory(pickup);
            string logo = Path.Combine(folder, "logo.png");
            string banner = Path.Combine(folder, "banner.jpeg");
            // The bytes are arbitrary; the assertions only count attachments and look for the
            // paths in the body.
            File.WriteAllBytes(logo, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(banner, new byte[] { 4, 5, 6 });
            try
            {
                // The two img tags use double and single quotes and .png and .jpeg extensions, and
                // both have to be found.
                using (var message = new MailMessage("from@example.com", "to@example.com", "Report", "<p><img src=\"" + logo + "\"><img src='" + banner + "'></p>") { IsBodyHtml = true })
                using (var smtp = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = pickup })
                {
                    new EmailProcessor().AttachImagesAndSendMail(message, smtp);

                    Assert.Equal(2, message.Attachments.Count);
                    // Each local path is gone from the body once its image is attached.
                    Assert.DoesNotContain(logo, message.Body);
                    Assert.DoesNotContain(banner, message.Body);
                    Assert.Single(Directory.GetFiles(pickup));
                }
            }
            finally
            {
                // Removes the images and the pickup file even when an assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
