/*
 * Serializable data contract holding a date together with separate short hour and minute values,
 * each exchanged as a data member.
 */
namespace DalsaTix.Core.Model.Jobs {
    #region Namespaces

    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class CustomDateTime {
        public CustomDateTime() {
			Initialize();
        }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public short Hours { get; set; }

        [DataMember]
        public short Minutes { get; set; }

		private void Initialize() {
		}

		#region Serialization

		/// <summary>
		/// Data-contract deserialization skips the constructor, so this hook repeats its setup
		/// before member values are read.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context) {
			Initialize();
		}

		#endregion
    }
}
