/*
 * Picks the object that will render one form control, based on the control's type, and returns
 * null for types it has no renderer for. A caller passes the control type together with the
 * control, its action collection, owning form, theme, target device and cell orientation. A single
 * switch chooses one concrete FormControlDeployer and passes those arguments straight to its
 * constructor. Touch types and their plain counterparts map to the same deployer class. Defining
 * the symbol above keeps the SuppressMessage attributes in the compiled assembly, because those
 * attributes are conditional on it.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Controls.MobileControls.Capture;




namespace DalsaTix.FormsServer.Html.Controls.MobileControls
    {
        /// <summary>
        /// The class has no fields, so each call builds a fresh deployer and nothing is cached or
        /// shared between calls.
        /// </summary>
        public static class FormTouchControlDeployerFactory
        {
            /// <summary>
            /// Each new control type adds a case and another deployer class, which raises branch
            /// count and type coupling; these attributes silence the two analyzer rules that would
            /// otherwise flag that growth.
            /// </summary>
            [SuppressMessage ("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "A simple switch is the most intuitive way to do this!")]
            [SuppressMessage ("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Coupling cannot be avoided")]
            public static FormControlDeployer CreateFormControlDeployer (short cellOrientation, FormControlType formControlType, FormControl formControl, FormActionCollection events, Form form, Theme theme, DalsaTix.Common.FormTargetDevice formTargetDevice)
            {
                // d stays null unless a case below assigns it, so callers must handle a null
                // result for unsupported types.
                FormControlDeployer d = null;
                switch (formControlType)
                    {
                        // The button kinds (a touch button among them) share one deployer; it receives the control
                        // itself, so anything that differs between them has to be read from
                        // formControl.
                        case FormControlType.TouchButton:
                        case FormControlType.ActionButton:
                        case FormControlType.CommandButton:
                        case FormControlType.DeployButton:
                            {
                                d = new ButtonControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        // TouchCalendar and Calendar build the same CalendarControlDeployer, so
                        // any touch-specific behaviour must come from formControl or
                        // formTargetDevice rather than from the type chosen here.
                        case FormControlType.TouchCalendar:
                        case FormControlType.Calendar:
                            {
                                d = new CalendarControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.TouchCheckBox:
                        case FormControlType.CheckBox:
                            {
                                d = new CheckBoxControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.TouchDropDown:
                        case FormControlType.DropDownList:
                            {
                                d = new DropDownListControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        // This constructor takes no events argument, so any actions passed in for
                        // an embedded page are dropped at this point.
                        case FormControlType.EmbeddedPage:
                            {
                                d = new EmbeddedPageControlDeployer (cellOrientation, formControl, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.FileUpload:
                            {
                                d = new FileUploadControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }

                        case FormControlType.HorizontalRule:
                            {
                                d = new HorizontalRuleControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.Hyperlink:
                            {
                                d = new HyperlinkControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.Image:
                            {
                                d = new ImageControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.TouchLabel:
                        case FormControlType.Label:
                            {
                                d = new LabelControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        // Like the embedded page, a panel deployer is built without the events
                        // collection.
                        case FormControlType.Panel:
                            {
                                d = new PanelControlDeployer (cellOrientation, formControl, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.RadioButtonList:
                            {
                                d = new RadioButtonListControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.Tab:
                            {
                                d = new TabControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }


                        case FormControlType.TouchTable:
                        case FormControlType.Table:
                            {
                                d = new TableControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }

                        case FormControlType.TouchTextBox:
                        case FormControlType.TextBox:
                            {
                                d = new TextBoxControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }

                        case FormControlType.Canvas:
                            {
                                d = new CanvasControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }

                        // OutputVariableGrid is rendered by ListControlDeployer, while the List
                        // type itself falls to the empty branch below. For example,
                        // FormControlType.List returns null, but
                        // FormControlType.OutputVariableGrid returns a ListControlDeployer.
                        case FormControlType.OutputVariableGrid:
                            {
                                d = new ListControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }

                        // Barcode capture has its own deployer and does not share
                        // MobileCaptureControlDeployer with the general MobileCapture type on the
                        // next case.
                        case FormControlType.MobileCaptureBarcode:
                            {
                                d = new MobileCaptureBarcodeControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }

                        case FormControlType.MobileCapture:
                            {
                                d = new MobileCaptureControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }
                        // SwipeButton is not grouped with the button kinds above, so it gets its
                        // own deployer rather than ButtonControlDeployer.
                        case FormControlType.SwipeButton:
                            {
                                d = new SwipeButtonControlDeployer (cellOrientation, formControl, events, form, theme, formTargetDevice);
                                break;
                            }
                        // This is the third deployer built without the events collection, along
                        // with the embedded page and panel cases.
                        case FormControlType.PerceptiveViewerControl:
                            {
                                d = new PerceptiveViewerControlDeployer (cellOrientation, formControl, form, theme, formTargetDevice);
                                break;
                            }

                        // These named types and any value not named in the switch, including an
                        // integer cast to FormControlType that matches no member, all leave d as
                        // null.
                        case FormControlType.FormInputSourceControl:
                        case FormControlType.Icon:
                        case FormControlType.List:
                        case FormControlType.Menu:
                        case FormControlType.MenuItem:
                        case FormControlType.PropertiesGrid:
                        case FormControlType.ToolBar:
                        case FormControlType.TreeView:
                        case FormControlType.TreeViewNode:
                        case FormControlType.UnknownControl:
                        default:
                            break;
                    }
                // The result is either a new deployer that has been constructed but not yet run,
                // or null. Invoking it is left to the caller.
                return d;
            }
        }
    }
