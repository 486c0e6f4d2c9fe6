/*
 * Turns a numeric form control type code into a new, enabled control object bound to a given form
 * identity. CreateControl switches on the code and hands off to one private Create helper per
 * recognised code, and each helper only calls the matching control's constructor with the form
 * identity. Desktop controls and their Touch counterparts in the MobileControls namespace have
 * separate codes: for example, 1 yields a ButtonControl and 53 yields a TouchButtonControl. Codes
 * in the empty case block, and any code the switch does not list, produce null, and callers must
 * handle that. The class holds no state, so calls can come in any order.
 */
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Singleton helper class to creating instances of derived classes of FormControl based on their form control type.
    /// </summary>
    public static class FormControlFactory
    {
        /// <summary>
        /// Creates an instance of a derived class of FormControl based on the specified form control type.
        /// </summary>
        /// <param name="formIdentity">The form identity object.</param>
        /// <param name="formControlType">The form control type. A number between 0 and 85 representing all possible control types.</param>
        /// <returns>An instance of a derived class of FormControl based on the specified form control type.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        public static FormControl CreateControl(FormIdentity formIdentity, short formControlType)
        {
            // Starts as null so that any code the switch does not assign falls through to the
            // return unchanged. This covers codes in the empty block and codes not listed at all.
            // There is no default branch and no exception, so -1 or 80 simply returns null.
            FormControl control = null;

            // Each case calls exactly one Create helper and breaks, so the order of cases does not
            // affect the result. A case value can appear only once in a C# switch, and the
            // compiler rejects a duplicate, so adding an existing code again fails to build.
            switch (formControlType)
            {
                // Codes 1 and 53 form a desktop and touch pair. The same pairing repeats below for
                // textbox 0 and 64, label 2 and 58, calendar 9 and 54, table 6 and 63, and so on,
                // and each touch code builds its type from the MobileControls namespace.
                case 1:
                    control = CreateButton(formIdentity);
                    break;
                case 53:
                    control = CreateTouchButton(formIdentity);
                    break;
                // Code 0 is a real control type here, so a short that was never assigned and
                // passed in as 0 yields a TextBoxControl rather than null.
                case 0:
                    control = CreateTextbox(formIdentity);
                    break;
                case 64:
                    control = CreateTouchTextBox(formIdentity);
                    break;
                case 2:
                    control = CreateLabel(formIdentity);
                    break;
                case 58:
                    control = CreateTouchLabel(formIdentity);
                    break;
                case 9:
                    control = CreateCalendar(formIdentity);
                    break;
                case 54:
                    control = CreateTouchCalendar(formIdentity);
                    break;
                case 6:
                    control = CreateTable(formIdentity);
                    break;
                case 63:
                    control = CreateTouchTable(formIdentity);
                    break;
                case 5:
                    control = CreateCheckbox(formIdentity);
                    break;
                case 55:
                    control = CreateTouchCheckbox(formIdentity);
                    break;
                case 4:
                    control = CreateDropDownList(formIdentity);
                    break;
                case 56:
                    control = CreateTouchDropDownList(formIdentity);
                    break;
                case 3:
                    control = CreateImage(formIdentity);
                    break;
                case 60:
                    control = CreateTouchImage(formIdentity);
                    break;
                case 8:
                    control = CreateRadioButtonList(formIdentity);
                    break;
                case 61:
                    control = CreateTouchRadioButtonList(formIdentity);
                    break;
                case 11:
                    control = CreateTab(formIdentity);
                    break;
                case 62:
                    control = CreateTouchTab(formIdentity);
                    break;
                case 16:
                    control = CreateEmbeddedPage(formIdentity);
                    break;
                case 66:
                    control = CreateTouchEmbeddedPage(formIdentity);
                    break;
                case 14:
                    control = CreateHyperlink(formIdentity);
                    break;
                case 59:
                    control = CreateTouchHyperlink(formIdentity);
                    break;
                case 15:
                    control = CreateHorizontalRule(formIdentity);
                    break;
                case 65:
                    control = CreateTouchHorizontalRule(formIdentity);
                    break;
                // Codes 17 to 23, 35, 45, 76, 50 and 51 have no touch counterpart in this switch,
                // so each maps to a single control type.
                case 17:
                    control = CreateReportViewer(formIdentity);
                    break;
                case 18:
                    control = CreateEntity(formIdentity);
                    break;
                case 19:
                    control = CreateDashboard(formIdentity);
                    break;
                case 20:
                    control = CreateCaseHealth(formIdentity);
                    break;
                case 21:
                    control = CreateLanguageSelector(formIdentity);
                    break;
                case 22:
                    control = CreateFileUpload(formIdentity);
                    break;
                case 57:
                    control = CreateTouchFileUpload(formIdentity);
                    break;
                case 23:
                    control = CreateProcessViewer(formIdentity);
                    break;
                case 35:
                    control = CreateWorkQueue(formIdentity);
                    break;
                case 45:
                    control = CreateDocumentViewer(formIdentity);
                    break;
                case 76:
                    control = CreateDocumentContainer(formIdentity);
                    break;
                case 50:
                    control = CreateMobileBarcodeCapture(formIdentity);
                    break;
                case 51:
                    control = CreateMobileCapture(formIdentity);
                    break;

                // These codes are accepted by the switch but build nothing: they break with
                // control still null, so the caller gets null just as for an unlisted code. The
                // labels are not in numeric order (77 comes before 67). To build a control for one
                // of these codes, take its label out of this block before giving it its own case.
                case 7:
                case 10:
                case 12:
                case 13:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 36:
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 46:
                case 47:
                case 48:
                case 49:
                case 52:
                case 77:
                case 67:
                case 68:
                case 69:
                case 70:
                case 71:
                case 72:
                case 73:
                case 74:
                case 75:
                    break;
                // Codes 84 and 85 are another desktop and touch pair and the highest codes
                // handled. Codes 78 to 83 appear nowhere in the switch, so they return null.
                case 84:
                    control = CreatePerceptiveViewer(formIdentity);
                    break;
                case 85:
                    control = CreateTouchPerceptiveViewer(formIdentity);
                    break;
            }

            // Enabled is set only on a control that was actually built, so every non-null result
            // starts enabled whatever its constructor set. A null result is passed back untouched.
            if (control != null)
            {
                control.Enabled = true;
            }
            return control;
        }

        private static FormControl CreateButton(FormIdentity formIdentity)
        {
            // Each helper returns its control typed as FormControl so that the switch can assign
            // every result to one variable. The form identity reaches the constructor unchanged.
            return new ButtonControl(formIdentity);
        }

        private static FormControl CreateTouchButton(FormIdentity formIdentity)
        {
            // Touch types are written with their full namespace because this file imports only
            // System.Diagnostics.CodeAnalysis, not the MobileControls namespace.
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchButtonControl(formIdentity);
        }

        private static FormControl CreateTextbox(FormIdentity formIdentity)
        {
            return new TextBoxControl(formIdentity);
        }

        private static FormControl CreateTouchTextBox(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchTextBoxControl(formIdentity);
        }

        private static FormControl CreateLabel(FormIdentity formIdentity)
        {
            return new LabelControl(formIdentity);
        }

        private static FormControl CreateTouchLabel(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchLabelControl(formIdentity);
        }

        private static FormControl CreateCalendar(FormIdentity formIdentity)
        {
            return new CalendarControl(formIdentity);
        }

        private static FormControl CreateTouchCalendar(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchCalendarControl(formIdentity);
        }

        private static FormControl CreateTable(FormIdentity formIdentity)
        {
            return new TableControl(formIdentity);
        }

        private static FormControl CreateTouchTable(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchTableControl(formIdentity);
        }

        private static FormControl CreateCheckbox(FormIdentity formIdentity)
        {
            return new CheckBoxControl(formIdentity);
        }

        private static FormControl CreateTouchCheckbox(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchCheckBoxControl(formIdentity);
        }

        private static FormControl CreateDropDownList(FormIdentity formIdentity)
        {
            return new DropDownListControl(formIdentity);
        }

        private static FormControl CreateTouchDropDownList(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchDropDownListControl(formIdentity);
        }

        private static FormControl CreateImage(FormIdentity formIdentity)
        {
            return new ImageControl(formIdentity);
        }

        private static FormControl CreateTouchImage(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchImageControl(formIdentity);
        }

        private static FormControl CreateRadioButtonList(FormIdentity formIdentity)
        {
            return new RadioButtonListControl(formIdentity);
        }

        private static FormControl CreateTouchRadioButtonList(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchRadioButtonListControl(formIdentity);
        }

        private static FormControl CreateTab(FormIdentity formIdentity)
        {
            return new TabControl(formIdentity);
        }

        private static FormControl CreateTouchTab(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchTabControl(formIdentity);
        }

        private static FormControl CreateEmbeddedPage(FormIdentity formIdentity)
        {
            return new EmbeddedPageControl(formIdentity);
        }

        private static FormControl CreateTouchEmbeddedPage(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchEmbeddedPageControl(formIdentity);
        }

        private static FormControl CreateHyperlink(FormIdentity formIdentity)
        {
            // HyperlinkControl's constructor passes 14 to its FormControl base, matching case 14
            // above. ImageControl likewise passes 3, matching case 3, and HorizontalRuleControl
            // passes 15. Keep the constructor's number and the case label in step when changing
            // either one.
            return new HyperlinkControl(formIdentity);
        }

        private static FormControl CreateTouchHyperlink(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchHyperlinkControl(formIdentity);
        }

        private static FormControl CreateHorizontalRule(FormIdentity formIdentity)
        {
            return new HorizontalRuleControl(formIdentity);
        }

        private static FormControl CreateTouchHorizontalRule(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchHorizontalRuleControl(formIdentity);
        }

        private static FormControl CreateReportViewer(FormIdentity formIdentity)
        {
            return new ReportViewerControl(formIdentity);
        }

        private static FormControl CreateEntity(FormIdentity formIdentity)
        {
            return new EntityInstanceControl(formIdentity);
        }

        private static FormControl CreateDashboard(FormIdentity formIdentity)
        {
            return new DashboardControl(formIdentity);
        }

        private static FormControl CreateCaseHealth(FormIdentity formIdentity)
        {
            return new CaseHealthControl(formIdentity);
        }

        private static FormControl CreateLanguageSelector(FormIdentity formIdentity)
        {
            return new LanguageSelectorControl(formIdentity);
        }

        private static FormControl CreateFileUpload(FormIdentity formIdentity)
        {
            return new FileUploadControl(formIdentity);
        }

        private static FormControl CreateTouchFileUpload(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchFileUploadControl(formIdentity);
        }

        private static FormControl CreateProcessViewer(FormIdentity formIdentity)
        {
            return new ProcessViewerControl(formIdentity);
        }

        private static FormControl CreateWorkQueue(FormIdentity formIdentity)
        {
            return new WorkQueueControl(formIdentity);
        }

        private static FormControl CreateDocumentViewer(FormIdentity formIdentity)
        {
            return new DocumentViewerControl(formIdentity);
        }

        private static FormControl CreateDocumentContainer(FormIdentity formIdentity)
        {
            return new DocumentContainerControl(formIdentity);
        }

        private static FormControl CreateMobileBarcodeCapture(FormIdentity formIdentity)
        {
            // The barcode capture type lives in the MobileCaptureControls namespace rather than
            // MobileControls. Code 51's MobileCaptureControl is written without a namespace and
            // resolves from this file's own namespace scope.
            return new Agility.Sdk.Model.Forms.Controls.MobileCaptureControls.MobileCaptureBarcodeControl(formIdentity);
        }

        private static FormControl CreateMobileCapture(FormIdentity formIdentity)
        {
            return new MobileCaptureControl(formIdentity);
        }

        private static FormControl CreatePerceptiveViewer(FormIdentity formIdentity)
        {
            // Code 84 builds PerceptiveViewerControl, and the helper below builds its touch
            // counterpart for code 85.
            return new PerceptiveViewerControl(formIdentity);
        }

        private static FormControl CreateTouchPerceptiveViewer(FormIdentity formIdentity)
        {
            return new Agility.Sdk.Model.Forms.Controls.MobileControls.TouchPerceptiveViewerControl(formIdentity);
        }
    }
}
