/*
 * Round-trips each multiview form type through its XML and checks that the rebuilt form has the
 * same type and navigation menu text. Server settings go into a shared cache for the duration of
 * the build and are always removed afterwards.
 */
using System;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using Xunit;

namespace Tests.CoreModel
{
    public class DocumentReviewActivityMultiviewFormTests
    {
        [Theory]
        [InlineData(typeof(DocumentReviewActivityMultiviewForm))]
        [InlineData(typeof(ScanActivityMultiviewForm))]
        [InlineData(typeof(ValidationActivityMultiviewForm))]
        [InlineData(typeof(VerificationActivityMultiviewForm))]
        public void AMultiviewFormBuiltWithNavigationComesBackFromItsXmlWithItsMenu(Type formType)
        {
            // Form building reads defaults from this cache.
            ServerSettingsCache.AddItem(new ServerSettings());
            Form back;
            try
            {
                // The capture form builders make these forms with the menu text and position.
                var form = (Form)Activator.CreateInstance(formType, "Documents", (short)1);
                form.FormIdentity.Name = "Review";
                form.FormIdentity.Id = "5F0C2D7A9D";
                // The form is rebuilt from its FormType and its XML, which goes through the same
                // factory path that loads saved forms.
                back = FormFactory.CreateFormBasedOnTypeAndData(form.FormType, FormFactory.ConvertFormToXml(form));
            }
            finally
            {
                // Removing the item in finally keeps a failed build from leaving settings in the
                // cache for later tests.
                ServerSettingsCache.RemoveItem();
            }

            // The assertions run after the cache is cleared, so they depend only on the rebuilt
            // form.
            Assert.IsType(formType, back);
            Assert.Equal("Documents", ((IMultiviewForm)back).NavigationMenuText);
        }
    }
}
