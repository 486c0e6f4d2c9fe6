using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Galtarix.Mailroom.Shared.Action
{
    /// <summary>
    /// One action the engine took on a batch (a tracked change).
    /// </summary>
    public class ActionItem
    {
    }

    /// <summary>
    /// The actions tracked during a task, saved to the tracking file of the folder.
    /// </summary>
    [XmlRoot("ActionItems")]
    public class ActionItems
    {
        public ActionItems()
        {
        }

        public ActionItems(List<ActionItem> items)
        {
            Items = items;
        }

        [XmlElement("ActionItem")]
        public List<ActionItem> Items { get; set; }

        public void Save(string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(ActionItems)).Serialize(stream, this);
            }
        }
    }
}
