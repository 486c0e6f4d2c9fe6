namespace DalsaTix.Core.Services
{
    using System;
    using System.Globalization;
    using System.IO;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// The package import step of the server service that the package service uses: the forms of a
    /// package.
    /// </summary>
    public partial class ServerService
    {
        /// <summary>
        /// Reads the forms (or form templates) of a package, as the package export writes them: the
        /// "Form" (or "FormTemplate") folder holds one "Id_Vversion.xml" entry per form and the form
        /// info "FormsInfo.xml" of the main package ("FormsInfo_childId.xml" of a child package); the
        /// "Resource" folder holds the resources the forms use.
        /// </summary>
        /// <param name="packageData">The package.</param>
        /// <param name="childPackageId">The child package whose form info is read; empty for the main package.</param>
        /// <param name="isFormTemplate">Whether the form templates are read rather than the forms.</param>
        /// <returns>The forms of the package; without form info, FormInfoXml stays empty.</returns>
        internal ExportedFormInfo GetFormInformationFromPackage(Stream packageData, string childPackageId, bool isFormTemplate)
        {
            ExportedFormInfo exportedFormInfo = new ExportedFormInfo();
            PackageHelper packageHelper = new PackageHelper();
            string folder = isFormTemplate ? "FormTemplate" : "Form";
            string infoFileName = string.IsNullOrEmpty(childPackageId)
                ? "FormsInfo.xml"
                : string.Format(CultureInfo.InvariantCulture, "FormsInfo_{0}.xml", childPackageId);

            foreach (var entry in packageHelper.ExtractPackageToStringCollection(packageData, folder))
            {
                if (string.Equals(entry.Key, infoFileName, StringComparison.OrdinalIgnoreCase))
                {
                    exportedFormInfo.FormInfoXml = entry.Value;
                    continue;
                }

                string name = Path.GetFileNameWithoutExtension(entry.Key);
                int versionAt = name.LastIndexOf("_V", StringComparison.Ordinal);
                double version;
                if (name.StartsWith("FormsInfo", StringComparison.OrdinalIgnoreCase) || versionAt <= 0
                    || !double.TryParse(name.Substring(versionAt + 2), NumberStyles.Float, CultureInfo.InvariantCulture, out version))
                {
                    continue;
                }

                FormIdentity formIdentity = new FormIdentity(name.Substring(0, versionAt));
                formIdentity.Version = version;
                exportedFormInfo.ExportedForms.Add(new ExportedForm { FormIdentity = formIdentity, Xml = entry.Value });
            }

            var resources = packageHelper.ExtractPackageToStringCollection(packageData, "Resource");
            string resourcesXml;
            if (resources.TryGetValue("Resource.xml", out resourcesXml) && !string.IsNullOrEmpty(resourcesXml))
            {
                exportedFormInfo.WorkerResources = (WorkerResourceCollection)XmlConverter.ConvertFromXml(resourcesXml, typeof(WorkerResourceCollection));
            }

            if (resources.TryGetValue("GroupResource.xml", out resourcesXml) && !string.IsNullOrEmpty(resourcesXml))
            {
                exportedFormInfo.WorkerGroupResources = (WorkerGroupResourceCollection)XmlConverter.ConvertFromXml(resourcesXml, typeof(WorkerGroupResourceCollection));
            }

            return exportedFormInfo;
        }
    }
}
