// Stand-in for the robot server's .NET client API (Com.KapowTech.RoboSuite.Api, the RPA client library),
// which no registry serves. Only the members the library calls. It talks to no server and runs no robot:
// the repository lists no projects or robots, and executing a robot throws NotSupportedException.
namespace Com.KapowTech.RoboSuite.Api
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>Priority of a queued robot request.</summary>
    public enum QueuedRequestPriority
    {
        Low = 0,
        Medium = 1,
        High = 2,
    }

    /// <summary>Type of an attribute of an RPA object.</summary>
    public sealed class AttributeType
    {
        public static readonly AttributeType TEXT = new AttributeType("Text");
        public static readonly AttributeType INTEGER = new AttributeType("Integer");
        public static readonly AttributeType NUMBER = new AttributeType("Number");
        public static readonly AttributeType DATE = new AttributeType("Date");
        public static readonly AttributeType BOOLEAN = new AttributeType("Boolean");
        public static readonly AttributeType CHARACTER = new AttributeType("Character");
        public static readonly AttributeType BINARY = new AttributeType("Binary");

        private AttributeType(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }

    /// <summary>Binary attribute value.</summary>
    public class Binary
    {
        public Binary(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                this.Bytes = memory.ToArray();
            }
        }

        public Binary(string base64)
        {
            this.Bytes = Convert.FromBase64String(base64);
        }

        public byte[] Bytes { get; }
    }

    /// <summary>An object passed to or returned by a robot.</summary>
    public class RpaObject
    {
        public RpaObject(string typeName)
        {
            this.TypeName = typeName;
        }

        public string TypeName { get; }

        public IDictionary<string, Attribute> Attributes { get; } = new Dictionary<string, Attribute>();

        /// <summary>A named, typed attribute value.</summary>
        public class Attribute
        {
            public Attribute(string name, AttributeType type, object value)
            {
                this.Name = name;
                this.Type = type;
                this.Value = value;
            }

            public string Name { get; }

            public AttributeType Type { get; }

            public object Value { get; }
        }
    }

    /// <summary>A value returned by a robot.</summary>
    public class OutputObject
    {
        public RpaObject RpaObject { get; set; }
    }

    /// <summary>An error reported by the robot during execution.</summary>
    public class ExecutionError
    {
        public string ErrorMessage { get; set; }
    }

    /// <summary>An error reported by the robot server.</summary>
    public class ServerError
    {
        public string ErrorMessage { get; set; }
    }

    /// <summary>Error raised by the client API.</summary>
    public class ApiException : Exception
    {
        public ApiException(string message)
            : base(message)
        {
        }
    }

    /// <summary>Lets a handler stop a running robot.</summary>
    public interface IStoppable
    {
        void Stop();
    }

    /// <summary>Receives the events of an asynchronous robot run.</summary>
    public interface IRobotResponseHandler
    {
        void RobotStarted(object context, IStoppable stoppable);

        void RobotCompleted(object context);

        void RobotCanceled(object context);

        void RobotFailed(object context);

        void QueueTimedOut(object context);

        void HandleReturnedValue(object context, OutputObject value, IStoppable stoppable);

        void HandleExecutionError(object context, ExecutionError error, IStoppable stoppable);

        void HandleServerError(object context, ServerError error);

        void HandleError(object context, ApiException e);
    }

    /// <summary>Result of a synchronous robot run.</summary>
    public class ExecutionResult
    {
        public List<OutputObject> OutputObjects { get; } = new List<OutputObject>();

        public List<ExecutionError> ExecutionErrors { get; } = new List<ExecutionError>();

        public List<ServerError> ServerErrors { get; } = new List<ServerError>();
    }

    /// <summary>A request to run a robot through the server's queue.</summary>
    public class QueuedRequest
    {
        private readonly Dictionary<string, RpaObject> inputs = new Dictionary<string, RpaObject>();

        public QueuedRequest(string url, string projectName, string robotName)
        {
            this.Url = url;
            this.ProjectName = projectName;
            this.RobotName = robotName;
        }

        public string Url { get; }

        public string ProjectName { get; }

        public string RobotName { get; }

        public int Timeout { get; set; }

        public QueuedRequestPriority Priority { get; set; }

        public bool StopRobotOnApiException { get; set; }

        public RpaObject CreateInputVariable(string name)
        {
            RpaObject input = new RpaObject(name);
            this.inputs[name] = input;
            return input;
        }

        public ExecutionResult Execute()
        {
            throw new NotSupportedException("No robot server client is available; robots cannot be executed.");
        }

        public void Execute(IRobotResponseHandler handler, object context)
        {
            throw new NotSupportedException("No robot server client is available; robots cannot be executed.");
        }
    }
}

namespace Com.KapowTech.RoboSuite.Api.Repository.Construct
{
    using System;

    /// <summary>A project of the repository.</summary>
    public class Project
    {
        public string Name { get; set; }
    }

    /// <summary>A robot of a project.</summary>
    public class Robot
    {
        public string Name { get; set; }
    }

    /// <summary>Type of an attribute.</summary>
    public class AttributeTypeInfo
    {
        public string Name { get; set; }
    }

    /// <summary>An attribute of a type.</summary>
    public class Attribute
    {
        public string Name { get; set; }

        public AttributeTypeInfo Type { get; set; }
    }

    /// <summary>An attribute of an input variable.</summary>
    public class InputAttribute : Attribute
    {
    }

    /// <summary>A type returned by a robot.</summary>
    public class Type
    {
        public string TypeName { get; set; }

        public Attribute[] Attributes { get; set; }
    }

    /// <summary>An input variable of a robot.</summary>
    public class InputObject
    {
        public string VariableName { get; set; }

        public string TypeName { get; set; }

        public InputAttribute[] Attributes { get; set; }
    }

    /// <summary>The inputs and returned types of a robot.</summary>
    public class RobotSignature
    {
        public DateTime LastModified { get; set; }

        public InputObject[] InputObjects { get; set; }

        public Type[] ReturnedTypes { get; set; }
    }
}

namespace Com.KapowTech.RoboSuite.Api.Repository.Engine
{
    using Com.KapowTech.RoboSuite.Api.Repository.Construct;

    /// <summary>Client of the robot repository. Without a server it holds no projects and no robots.</summary>
    public class RepositoryClient
    {
        public RepositoryClient(string url)
        {
            this.Url = url;
        }

        public string Url { get; }

        public Project[] GetProjects()
        {
            return new Project[0];
        }

        public Robot[] GetRobotsInProject(string projectName)
        {
            return new Robot[0];
        }

        public RobotSignature GetRobotSignature(string projectName, string robotName)
        {
            return null;
        }
    }
}

namespace Com.KapowTech.RoboSuite.Api.Ext
{
    /// <summary>Builds repository clients for the given authentication.</summary>
    public static class RepositoryClient
    {
        public static Repository.Engine.RepositoryClient WithSharedSecret(string url, string clientId, string clientSecret)
        {
            return new Repository.Engine.RepositoryClient(url);
        }

        public static Repository.Engine.RepositoryClient WithCredentials(string url, string userName, string password)
        {
            return new Repository.Engine.RepositoryClient(url);
        }
    }

    /// <summary>Builds queued robot requests for the given authentication.</summary>
    public static class QueuedRequest
    {
        public static Api.QueuedRequest WithSharedSecret(string url, string projectName, string robotName, string clientId, string clientSecret)
        {
            return new Api.QueuedRequest(url, projectName, robotName);
        }

        public static Api.QueuedRequest WithCredentials(string url, string projectName, string robotName, string userName, string password)
        {
            return new Api.QueuedRequest(url, projectName, robotName);
        }
    }
}
