/*
 * Declares what a project manager exposes: the project XML, get and set pairs for its GUID and
 * description, replacement of its document classes, and queries for foldering, document
 * separation, online learning, database, training set paths and generative AI classification
 * settings.
 */
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager;

public interface IProjectManager
{
    string GetProjectXml();

    void SetProjectGuid(string guid);

    string GetProjectGuid();

    /// <summary>
    /// Takes the same collection type that GetClasses returns.
    /// </summary>
    void UpdateProject(DocumentTypeCollection classes);

    DocumentTypeCollection GetClasses();

    string GetProjectDescription();

    void SetProjectDescription(string description);

    bool IsFolderingEnabled();

    bool IsDocumentSeparationEnabled();

    OnlineLearningForExtraction GetExtractionOnlineLearningSettings();

    OnlineLearningForClassification GetClassificationOnlineLearningSettings();

    DatabaseSettings GetDatabaseSettings();

    TrainingSetPaths GetTrainingSetPaths();

    DalsaTix.Core.Model.Enumerations.GenerativeAIClassificationType GetGenerativeAiClassificationTypeSettings();
}
