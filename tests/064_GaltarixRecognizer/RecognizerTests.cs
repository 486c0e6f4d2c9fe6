/*
 * Tests how the settings dialogs load a recognizer's editor from an assembly name and a factory
 * type name, the messages given when loading fails, and the dialog's cancel and help commands. The
 * nested factories and editors exist only so they can be found by name in the "Tests" assembly;
 * the editors throw from Init because the tests check only which type is created. The commands are
 * driven through a Fake<IDialogCloser>, which records calls.
 */
using System;
using System.Linq;
using Galtarix.Recognizer.Commands;
using Galtarix.Transformation.UI.Core.Interfaces;
using Tests.Common;
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.ControlInitializer;
using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.WinFormsControls;
using Xunit;

namespace Tests.Recognizer
{
    /// <summary>
    /// How the profile settings dialogs (064) load a recognizer's settings editor: by the name of
    /// the recognizer's dialog assembly and of its factory type (here this test assembly). The
    /// editors themselves are Windows Forms controls over the Memphis COM profiles or WPF views, and
    /// the dialog is WPF: its commands are taken through the dialog interface they are handed.
    /// </summary>
    public class RecognizerTests
    {
        [Fact]
        public void ARecognizersPageAndZoneEditorsAreLoadedByAssemblyAndTypeName()
        {
            // "Tests" is the assembly name. FullName of a nested type includes the enclosing class
            // joined with '+', which is the name the loader resolves.
            Assert.IsType<PageEditor>(WinFormsPageControlInitializer.LoadProfileControlInitializer("Tests", typeof(PageEditorFactory).FullName));
            Assert.IsType<ZoneEditor>(WinFormsZoneControlInitializer.LoadProfileControlInitializer("Tests", typeof(ZoneEditorFactory).FullName));
        }

        [Fact]
        public void LoadFailuresNameTheAssemblyOrTypeThatFailed()
        {
            // When the assembly cannot be loaded, the message names just the assembly.
            Assert.Equal("The assembly NoSuchRecognizer could not be loaded",
                Assert.Throws<Exception>(() => WinFormsPageControlInitializer.LoadProfileControlInitializer("NoSuchRecognizer", "X")).Message);
            // When the type cannot be created, the message names the file "Tests.dll" and the
            // type.
            Assert.StartsWith("An instance of Tests.dll: Tests.Recognizer.Missing could not be created",
                Assert.Throws<Exception>(() => WinFormsZoneControlInitializer.LoadProfileControlInitializer("Tests", "Tests.Recognizer.Missing")).Message);
            // Each dialog takes only the factory of its own kind.
            Assert.StartsWith("Tests.dll: " + typeof(ZoneEditorFactory).FullName + " does not support the page recognizer interface",
                Assert.Throws<Exception>(() => WinFormsPageControlInitializer.LoadProfileControlInitializer("Tests", typeof(ZoneEditorFactory).FullName)).Message);
            Assert.StartsWith("Tests.dll: " + typeof(PageEditorFactory).FullName + " does not support the zone recognizer interface",
                Assert.Throws<Exception>(() => WinFormsZoneControlInitializer.LoadProfileControlInitializer("Tests", typeof(PageEditorFactory).FullName)).Message);
        }

        [Fact]
        public void TheSettingsDialogsCancelClosesItUnsavedAndItsHelpShowsTheTopicAsked()
        {
            var dialog = new Fake<IDialogCloser>();
            bool? resultWhenClosed = null;
            // On Close, the fake records the last value set on WindowCloseResult, so the assertion
            // sees the result that was set before closing.
            dialog.On("Close", a => { resultWhenClosed = (bool?)dialog.CallsOf("set_WindowCloseResult").Last()[0]; return null; });
            int topic = 0;

            // The command is built with the fake dialog and a null second argument.
            new CancelCommand(dialog.Object, null).Execute(null);
            // The command parameter 4711 is passed to the callback as the topic.
            new HelpCommand(dialog.Object, t => topic = t).Execute(4711);

            // A false result means the dialog closed without saving.
            Assert.False(resultWhenClosed);
            Assert.Equal(4711, topic);
        }

        /// <summary>
        /// Returns a page editor, so only the page loader accepts this factory.
        /// </summary>
        public sealed class PageEditorFactory : IPageControlInitializerFactory
        {
            public IPageControlInitializer CreateControlInitializer() => new PageEditor();
        }

        /// <summary>
        /// Returns a zone editor, so only the zone loader accepts this factory.
        /// </summary>
        public sealed class ZoneEditorFactory : IZoneControlInitializerFactory
        {
            public IZoneControlInitializer CreateControlInitializer() => new ZoneEditor();
        }

        public sealed class PageEditor : IPageControlInitializer
        {
            public void Init(IMpsPageRecogProfile profile, IMpsRecogProfiles profiles, Action modifiedAction, string productName,
                out PageProfileSettingsControlBase pageRecognizerControl, out IPageRecogProfileView pageRecognizerView, out IPageRecogProfileViewModel pageRecognizerViewModel)
            {
                // Init is never called by these tests, so it throws.
                throw new NotSupportedException();
            }
        }

        public sealed class ZoneEditor : IZoneControlInitializer
        {
            public void Init(IMpsZoneRecogProfile profile, IMpsRecogProfiles profiles, Action modifiedAction,
                out ZoneProfileSettingsControlBase zoneRecognizerControl, out IZoneRecogProfileView zoneRecognizerView, out IZoneRecogProfileViewModel zoneRecognizerViewModel)
            {
                // Like the page editor, it exists only to be created, so Init throws.
                throw new NotSupportedException();
            }
        }
    }
}
