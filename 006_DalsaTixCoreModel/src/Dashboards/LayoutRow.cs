using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    /// <summary>
    /// Layout Row.
    /// </summary>
    [DataContract]
    public class LayoutRow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutRow"/> class.
        /// </summary>
        public LayoutRow()
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutRow"/> class.
        /// </summary>
        /// <param name="heightPercent">Height Percent.</param>
        public LayoutRow(double heightPercent)
        {
            // This sets the same Columns default as Initialize, while LayoutRect stays null in
            // every constructor.
            this.HeightPercent = heightPercent;
            this.Columns = new LayoutColumnCollection();
        }

        /// <summary>
        /// Gets or sets height Percent.
        /// </summary>
        [DataMember]
        public double HeightPercent { get; set; }

        /// <summary>
        /// Gets or sets Columns.
        /// </summary>
        [DataMember]
        public LayoutColumnCollection Columns { get; set; }

        /// <summary>
        /// Gets or sets LayoutRect.
        /// </summary>
        [DataMember]
        public LayoutRect LayoutRect { get; set; }

        private void Initialize()
        {
            this.Columns = new LayoutColumnCollection();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so Columns is created here before
        /// members are read; a payload without Columns then leaves an empty collection rather than
        /// null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
