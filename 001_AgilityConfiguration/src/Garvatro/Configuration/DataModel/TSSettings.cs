
/*
 * Holds one settings record as plain read/write properties, each backed by its own private field
 * with no validation or change notification. KeyNames exposes a fixed array of constant key names,
 * one for each of the twelve settings properties, matching them by identifier. Values default to
 * false, zero or null until a caller assigns them.
 */
namespace Agility.Configuration.DataModel
{
    public class TSSettings
    {
        /// <summary>
        /// The order here differs from the property declaration order; for example, BaseAddress is
        /// eighth here but declared last. Match keys to properties by name, not by position.
        /// </summary>
        private string[] keyNames = { Constants.SynchronousOnlyProcessing, Constants.PoolName, Constants.MaxProcessingSlotsNumber, Constants.TransformationServerActivityOrder, Constants.OnlineLearningExecutionEnabled, Constants.EnableSynchronousCalls, Constants.ReservedSlotsNumber, Constants.BaseAddress, Constants.IsMultitenantDeployment, Constants.TcpPortNumber, Constants.TakenActivitiesResetTimeoutInMinutes,Constants.ResetActivitiesIntervalMinutes };

        /// <summary>
        /// Hiding this from designers such as a PropertyGrid leaves only the twelve editable
        /// settings visible when the object is browsed there.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            // Returns the same array instance each time, so a caller that changes an element
            // changes it for this object too.
            get { return keyNames; }
        }

        private bool synchronousOnlyProcessing;
        public bool SynchronousOnlyProcessing
        {
            get { return synchronousOnlyProcessing; }
            set { synchronousOnlyProcessing = value; }
        }

        /// <summary>
        /// A string setting that stays null until assigned.
        /// </summary>
        private string poolName;
        public string PoolName
        {
            get { return poolName; }
            set { poolName = value; }
        }

        /// <summary>
        /// Integer settings accept any value, including zero and negatives, because the setters
        /// check nothing.
        /// </summary>
        private int maxProcessingSlotsNumber;
        public int MaxProcessingSlotsNumber
        {
            get { return maxProcessingSlotsNumber; }
            set { maxProcessingSlotsNumber = value; }
        }

        private int transformationServerActivityOrder;
        public int TransformationServerActivityOrder
        {
            get { return transformationServerActivityOrder; }
            set { transformationServerActivityOrder = value; }
        }

        private bool onlineLearningExecutionEnabled;
        public bool OnlineLearningExecutionEnabled
        {
            get { return onlineLearningExecutionEnabled; }
            set { onlineLearningExecutionEnabled = value; }
        }

        private bool enableSynchronousCalls;
        public bool EnableSynchronousCalls
        {
            get { return enableSynchronousCalls; }
            set { enableSynchronousCalls = value; }
        }

        private int reservedSlotsNumber;
        public int ReservedSlotsNumber
        {
            get { return reservedSlotsNumber; }
            set { reservedSlotsNumber = value; }
        }

        private int tcpPortNumber;
        public int TcpPortNumber
        {
            get { return tcpPortNumber; }
            set { tcpPortNumber = value; }
        }

        private int takenActivitiesResetTimeoutInMinutes;
        public int TakenActivitiesResetTimeoutInMinutes
        {
            get { return takenActivitiesResetTimeoutInMinutes; }
            set { takenActivitiesResetTimeoutInMinutes = value; }
        }

        private int resetActivitiesIntervalMinutes;
        public int ResetActivitiesIntervalMinutes
        {
            get { return resetActivitiesIntervalMinutes; }
            set { resetActivitiesIntervalMinutes = value; }
        }

        private bool isMultitenantDeployment;
        public bool IsMultitenantDeployment
        {
            get { return isMultitenantDeployment; }
            set { isMultitenantDeployment = value; }
        }

        private string baseAddress;
        public string BaseAddress
        {
            get { return baseAddress; }
            set { baseAddress = value; }
        }

    }
}
