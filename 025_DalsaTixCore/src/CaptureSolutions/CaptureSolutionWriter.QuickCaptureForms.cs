/*
 * Turns a capture solution's enabled workflow steps into form-build requests, then decides which
 * of those forms still need building. Validation, verification, document review and rescan
 * requests each carry one node helper that ties a process node to the solution's process; the
 * scanner job request instead carries a process summary. GetForms names each request, then either
 * queues it for building or reuses an existing identity. An artefact form of the same type is
 * preferred, otherwise a form FormReader already finds. The rest composes sanitized form names and
 * wraps repository association changes in a transaction scope.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Constants;

namespace DalsaTix.Core.CaptureSolutions {
  public partial class CaptureSolutionWriter {
    /// <summary>
    /// Build capture forms like validation, verification, document review and rescan forms,
    /// plus the scanner job form
    /// </summary>
    /// <param name="processIdentity">processIdentity</param>
    /// <param name="captureSolution">captureSolution</param>
    /// <param name="processNodes">processNodes</param>
    /// <returns>BuildFormInfoCollection</returns>
    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
        Justification = "OK")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Need confirmation and remove if not required")]
    private BuildFormInfoCollection BuildQuickCaptureForms(ProcessIdentity processIdentity,
        CaptureSolution captureSolution, NodeCollection processNodes) {

      // Requests are added in a fixed order: validation, verification, document review and rescan,
      // then the scanner job request. The scanner job request is added unconditionally, so the
      // result is never empty.
      BuildFormInfoCollection buildForms = new BuildFormInfoCollection();

      // A null step and a disabled step are treated the same and produce no request.
      if (captureSolution.ValidationStep != null
          && captureSolution.ValidationStep.Enabled) {

        // The validation request is added even when no Index node exists; its Nodes collection is
        // then simply empty.
        buildForms.Add(BuildCaptureValidationActivityForm(processIdentity,
                captureSolution.Name,
                processNodes));
      }

      if (captureSolution.VerificationStep != null
          && captureSolution.VerificationStep.Enabled) {

        // This call returns null when no verification node exists and the workflow is customised,
        // so the result is checked before adding.
        BuildFormInfo verificationForm = BuildCaptureVerificationActivityForm(processIdentity,
                captureSolution.Name,
                processNodes,
                captureSolution.CustomizeWorkflow);
        if (verificationForm != null) {
          buildForms.Add(verificationForm);
        }
      }

      if (captureSolution.DocumentReviewStep != null 
         && captureSolution.DocumentReviewStep.Enabled){
            // As with verification, a null result means a customised workflow without a document
            // review node.
            BuildFormInfo docReviewForm = BuildCaptureDocumentReviewForm(processIdentity,
                    captureSolution.Name,
                    processNodes,
                    captureSolution.CustomizeWorkflow);
            if (docReviewForm != null){
                buildForms.Add(docReviewForm);
            }
      }

      if (captureSolution.RescanStep != null && captureSolution.RescanStep.Enabled) {
        buildForms.Add(BuildCaptureScanActivityForm(processIdentity,
                captureSolution.Name,
                processNodes));
      }

      // GenerateMFPForms decides whether the request is typed MFPScannerJob or CNJForm.
      buildForms.Add(BuildCaptureScanCNJForm(processIdentity, captureSolution.GenerateMFPForms));

      return buildForms;
    }

    /// <summary>
    /// Only the first Index node in process order is used. For nodes [Scan, Index A, Index B], only
    /// A becomes a helper. The loop keeps running, but the found flag blocks any later match. With
    /// no Index node, the request is still returned with no nodes.
    /// </summary>
    private BuildFormInfo BuildCaptureValidationActivityForm(ProcessIdentity processIdentity,
        string captureSolutionName, NodeCollection processNodes) {

      BuildFormInfo buildFormInfo = new BuildFormInfo();
      buildFormInfo.FormType = FormType.ValidationActivity;

      BuildValidationFormData buildFormData = new BuildValidationFormData();

      buildFormData.BuildAndRelease = true;
      buildFormData.UpdateAssociatedFilePath = false;
      buildFormData.Nodes = new CaptureActivityNodeHelperCollection();
      bool found = false;
      for (int i = 0; i < processNodes.Count; i++) {
        if (!found && processNodes[i].Identity.NodeType == NodeType.Index) {
          CaptureActivityNodeHelper nodeHelper = new CaptureActivityNodeHelper();

          nodeHelper.Node = new NodeSummary();
          nodeHelper.Node.Identity = new NodeIdentity();
          // The helper copies the node's own name and Id, unlike the verification and document
          // review builders, which use a localized default name.
          nodeHelper.Node.Identity.Name = processNodes[i].Identity.Name;
          nodeHelper.Node.Identity.NodeType = NodeType.Index;
          nodeHelper.Node.Identity.Id = processNodes[i].Identity.Id;
          nodeHelper.Node.IsLibraryItem = false;

          // Id and Version come from processIdentity, but Name comes from captureSolutionName, so
          // the helper's process name can differ from processIdentity.Name.
          nodeHelper.Process = new ProcessIdentity();
          nodeHelper.Process.Id = processIdentity.Id;
          nodeHelper.Process.Name = captureSolutionName;
          nodeHelper.Process.Version = processIdentity.Version;
          nodeHelper.UseNode = true;

          buildFormData.Nodes.Add(nodeHelper);

          found = true;
        }
      }

      buildFormInfo.BuildFormData = buildFormData;

      return buildFormInfo;
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Need confirmation and remove if not required")]
    private BuildFormInfo BuildCaptureScanActivityForm(ProcessIdentity processIdentity,
        string captureSolutionName, NodeCollection processNodes) {

      BuildFormInfo buildFormInfo = new BuildFormInfo();
      buildFormInfo.FormType = FormType.ScanActivity;

      BuildScanActivityFormData buildFormData = new BuildScanActivityFormData();

      buildFormData.BuildAndRelease = true;
      buildFormData.UpdateAssociatedFilePath = false;
      buildFormData.Nodes = new CaptureActivityNodeHelperCollection();
      bool found = false;
      for (int i = 0; i < processNodes.Count; i++) {
        if (processNodes[i].Identity.NodeType == NodeType.Scan
            && !found) {

          CaptureActivityNodeHelper nodeHelper = new CaptureActivityNodeHelper();
          nodeHelper.Node = new NodeSummary();
          nodeHelper.Node.Identity = new NodeIdentity();
          nodeHelper.Node.Identity.Name = processNodes[i].Identity.Name;
          nodeHelper.Node.Identity.NodeType = NodeType.Scan;
          nodeHelper.Node.Identity.Id = processNodes[i].Identity.Id;
          nodeHelper.Node.IsLibraryItem = false;

          nodeHelper.Process = new ProcessIdentity();
          nodeHelper.Process.Id = processIdentity.Id;
          nodeHelper.Process.Name = captureSolutionName;
          nodeHelper.Process.Version = processIdentity.Version;
          nodeHelper.UseNode = true;

          buildFormData.Nodes.Add(nodeHelper);

          found = true;
        }
      }

      buildFormInfo.BuildFormData = buildFormData;

      return buildFormInfo;
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Need confirmation and remove if not required")]
    private BuildFormInfo BuildCaptureVerificationActivityForm(ProcessIdentity processIdentity,
        string captureSolutionName, NodeCollection processNodes, bool isCustomised) {

      BuildFormInfo buildFormInfo = null;
      BuildVerificationFormData buildFormData = new BuildVerificationFormData();

      buildFormData.BuildAndRelease = true;
      // Unlike the validation and scan builders, this request sets UpdateAssociatedFilePath to
      // true.
      buildFormData.UpdateAssociatedFilePath = true;
      buildFormData.Nodes = new CaptureActivityNodeHelperCollection();

      CaptureActivityNodeHelper nodeHelper = new CaptureActivityNodeHelper();
      nodeHelper.Node = new NodeSummary();
      nodeHelper.Node.Identity = new NodeIdentity();
      nodeHelper.Node.Identity.Name = Strings.GetString(StringName.sDefaultVerificationForm);
      nodeHelper.Node.Identity.NodeType = NodeType.VerificationForm;

      // The predicate reads nodeHelper.Node.Identity.NodeType, so NodeType must be assigned above
      // before this search runs.
      Node node = processNodes.Find(
        delegate(Node x) { return x.Identity.NodeType == nodeHelper.Node.Identity.NodeType; }
      );

      if (node != null) {
        nodeHelper.Node.Identity.Id = node.Identity.Id;
        nodeHelper.Node.IsLibraryItem = false;

        nodeHelper.Process = new ProcessIdentity();
        nodeHelper.Process.Id = processIdentity.Id;
        nodeHelper.Process.Name = captureSolutionName;
        nodeHelper.Process.Version = processIdentity.Version;
        nodeHelper.UseNode = true;

        buildFormData.Nodes.Add(nodeHelper);

        buildFormInfo = new BuildFormInfo();
        buildFormInfo.FormType = FormType.VerificationActivity;
        buildFormInfo.BuildFormData = buildFormData;
      } else if (!isCustomised) {
        throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidActivityVerification, null);
      }

      return buildFormInfo;
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Need confirmation and remove if not required")]
    private BuildFormInfo BuildCaptureDocumentReviewForm(ProcessIdentity processIdentity,
        string captureSolutionName, NodeCollection processNodes, bool isCustomised) {
      BuildFormInfo buildFormInfo = null;
      BuildDocReviewFormData buildFormData = new BuildDocReviewFormData();

      buildFormData.BuildAndRelease = true;
      buildFormData.UpdateAssociatedFilePath = true;
      buildFormData.CaptureActivities = new CaptureActivityNodeHelperCollection();

      CaptureActivityNodeHelper nodeHelper = new CaptureActivityNodeHelper();
      nodeHelper.Node = new NodeSummary();
      nodeHelper.Node.Identity = new NodeIdentity();
      nodeHelper.Node.Identity.Name = Strings.GetString(StringName.sDefaultDocumentReview);
      nodeHelper.Node.Identity.NodeType = NodeType.DocumentReview;

      Node node = processNodes.Find(
        delegate(Node x) { return x.Identity.NodeType == nodeHelper.Node.Identity.NodeType; }
      );

      if (node != null){
          nodeHelper.Node.Identity.Id = node.Identity.Id;
          nodeHelper.Node.IsLibraryItem = false;

          nodeHelper.Process = new ProcessIdentity();
          nodeHelper.Process.Id = processIdentity.Id;
          nodeHelper.Process.Name = captureSolutionName;
          nodeHelper.Process.Version = processIdentity.Version;
          nodeHelper.UseNode = true;

          buildFormData.CaptureActivities.Add(nodeHelper);

          buildFormInfo = new BuildFormInfo();
          buildFormInfo.FormType = FormType.DocumentReviewActivity;
          buildFormInfo.BuildFormData = buildFormData;
      } else if (!isCustomised) {
          throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidActivityDocumentReview, null);
      }

      return buildFormInfo;
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Need confirmation and remove if not required")]
    private BuildFormInfo BuildCaptureScanCNJForm(ProcessIdentity processIdentity, bool device) {
      BuildFormInfo buildFormInfo = new BuildFormInfo();
      if (device) {
        buildFormInfo.FormType = FormType.MFPScannerJob;
      } else {
        buildFormInfo.FormType = FormType.CNJForm;
      }


      BuildScanCNJFormData buildFormData = new BuildScanCNJFormData();

      buildFormData.BuildAndRelease = true;
      buildFormData.UpdateAssociatedFilePathForProcess = true;
      buildFormData.Processes = new ProcessSummaryCollection();

      ProcessSummary processSummary = new ProcessSummary();
      processSummary.Identity = new ProcessIdentity() {
        Id = processIdentity.Id,
        Version = processIdentity.Version,
        Name = processIdentity.Name
      };
      processSummary.CaptureEnabled = true;

      buildFormData.Processes.Add(processSummary);

      buildFormInfo.BuildFormData = buildFormData;

      return buildFormInfo;
    }

    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
        Justification = "ok")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Need confirmation and remove if not required")]
    private CaptureSolutionForms GetForms(BuildFormInfoCollection buildForms,
        CaptureSolution solution, CaptureSolutionArtefacts captureSolutionArtefacts) {

      CaptureSolutionForms captureSolutionForms = new CaptureSolutionForms();
      FormIdentityCollection capturedArtefactsFormIdentities = new FormIdentityCollection();

      FormReader formReader = new FormReader();
      // Artefact identities are consulted only when solution.Version is above 1. Otherwise the
      // collection stays empty and no artefact match is possible.
      if (solution.Version > 1) {
        capturedArtefactsFormIdentities = captureSolutionArtefacts.FormIdentities;
      }
      foreach (BuildFormInfo buildForm in buildForms) {
        FormIdentity formIdentity = new FormIdentity();
        formIdentity.Version = 0;
        formIdentity.Name = buildForm.BuildFormData.FormIdentity.Name;
        FormIdentity artefactFormIdentity = null;

        switch (buildForm.FormType) {
          case FormType.CNJForm:
            formIdentity.Name = solution.Name + "_"
                + Strings.GetString(StringName.sDefaultDeviceScanCNJForm);
            break;
          case FormType.MFPScannerJob:
            formIdentity.Name = solution.Name + "_"
                + Strings.GetString(StringName.sDefaultDeviceScanJobForm);
            break;
          case FormType.DocumentReviewActivity:
            formIdentity.Name = solution.Name + "_"
                + Strings.GetString(StringName.sDefaultDocumentReviewForm);
            break;
          case FormType.ScanActivity:
            formIdentity.Name = solution.Name + "_"
                + Strings.GetString(StringName.sDefaultRescanForm);
            break;
          case FormType.ValidationActivity:
            formIdentity.Name = solution.Name + "_"
                + Strings.GetString(StringName.sDefaultValidationForm);
            break;
          case FormType.VerificationActivity:
            formIdentity.Name = solution.Name + "_"
                + Strings.GetString(StringName.sNameDefaultVerificationActivityForm);
            break;
          // VerificationForm and ScannerConfiguration requests keep the name taken from their
          // build data.
          case FormType.VerificationForm:
            break;
          case FormType.ScannerConfiguration:
            break;
        }

        if (solution.Version > 1) {
          // There is no break, so when several artefact identities share the request's form type,
          // the last one in the collection wins.
          foreach (FormIdentity artefactIdentity in capturedArtefactsFormIdentities) {
            FormType artefactFormType = formReader.GetFormType(artefactIdentity);
            if (buildForm.FormType == artefactFormType) {
              artefactFormIdentity = artefactIdentity;
            }
          }
        }
        // HasFormBeenGenerated runs for every request, even one already matched by an artefact. A
        // request is queued for building only when neither lookup finds a form. Otherwise the
        // artefact identity takes precedence over the generated one.
        FormIdentity generatedFormIdentity = HasFormBeenGenerated(formIdentity);
        if (generatedFormIdentity == null && artefactFormIdentity == null) {
          captureSolutionForms.FormsToBuild.Add(buildForm);
        } else if (artefactFormIdentity != null) {
          captureSolutionForms.BuiltForms.Add(artefactFormIdentity);
        } else {
          captureSolutionForms.BuiltForms.Add(generatedFormIdentity);
        }
      }

      return captureSolutionForms;
    }

    [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
        Justification = "OK")]
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
        Justification = "Need confirmation and remove if not required")]
    private FormIdentity HasFormBeenGenerated(FormIdentity formIdentity) {
      // Returns what FormReader resolves for the identity, or null when the form file does not
      // exist.
      FormIdentity generatedFormIdentity = null;

      // Only a missing form file is treated as "not generated". Any other UserException code is
      // rethrown, and exceptions of other
      // kinds propagate.
      try {
        FormReader formReader = new FormReader();
        generatedFormIdentity = formReader.GetFormIdentity(formIdentity);
      } catch (UserException ex) {
        if (ex.ErrorCode == ErrorCode.FormFileNotFound) {
          return generatedFormIdentity;
        }
        throw;
      }
      return generatedFormIdentity;
    }

    /// <summary>
    /// Strips illegal characters from the solution name, then appends an underscore and a localized
    /// suffix for five form types. Any other type, MFPScannerJob included, keeps just the sanitized
    /// name. With appendDotForm, ".form" is added last; for example, a ValidationActivity name
    /// becomes sanitized name + "_" + validation suffix + ".form".
    /// </summary>
    private string GetCaptureFormName(string solutionName, FormType formType, bool appendDotForm) {

      string formName = null;

      formName = FormConstants.RemoveIllegalCharacters(solutionName,false);

      switch (formType) {
        case FormType.CNJForm:
          formName = formName + "_" + Strings.GetString(StringName.sDefaultDeviceScanCNJForm);
          break;
        case FormType.DocumentReviewActivity:
          formName = formName + "_" + Strings.GetString(StringName.sDefaultDocumentReviewForm);
          break;
        case FormType.ScanActivity:
          formName = formName + "_" + Strings.GetString(StringName.sDefaultRescanForm);
          break;                    
        case FormType.ValidationActivity:
          formName = formName + "_" + Strings.GetString(StringName.sDefaultValidationForm);
          break;
        case FormType.VerificationActivity:
          formName = formName + "_"
              + Strings.GetString(StringName.sNameDefaultVerificationActivityForm);
          break;
      }
      if (appendDotForm) {
        formName = formName + ".form";
      }
      return formName;
    }

    public void AddAssociationToDB(CaptureSolutionIdentity captureSolutionIdentity,
        CaptureSolutionArtefactType artefactType, string artefactId) {

      // The scope uses TransactionScopeOption.Required, so it joins an ambient transaction if one
      // exists. Complete is reached only if the repository call returns without throwing.
      // Disposing an uncompleted scope rolls the work back.
      TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required,
              null);
      try {
        RepositoryFactory.CreateCaptureSolutionRepository()
            .AddAssociationToDB(captureSolutionIdentity, artefactType, artefactId);
        scope.Complete();
      } finally {
        if (scope != null) {
          ((IDisposable)scope).Dispose();
        }
      }
    }

    public void RemoveAssociationFromDB(CaptureSolutionIdentity captureSolutionIdentity,
        string artefactId, bool deleteAllAssociations, bool deleteAllVersions) {

      // Same transaction handling as AddAssociationToDB. The two delete flags are passed to the
      // repository unchanged.
      TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required,
            null);
      try {
        RepositoryFactory.CreateCaptureSolutionRepository()
            .RemoveAssociationFromDB(captureSolutionIdentity, artefactId,
                deleteAllAssociations, deleteAllVersions);
        scope.Complete();
      } finally {
        if (scope != null) {
          ((IDisposable)scope).Dispose();
        }
      }

    }

    private void UpdateArtefactTable(CaptureSolution captureSolution,
        CaptureSolutionIdentity captureSolutionIdentity) {

      // Only a classification group association is recorded here, and only when its Id is
      // non-empty. ClassificationGroupIdentity itself must not be null, since its Id is read
      // directly.
      if (!string.IsNullOrEmpty(captureSolution.ClassificationGroupIdentity.Id)) {
        AddAssociationToDB(captureSolutionIdentity,
                    CaptureSolutionArtefactType.ClassificationGroup,
                    captureSolution.ClassificationGroupIdentity.Id);
      }
    }

  }
}
