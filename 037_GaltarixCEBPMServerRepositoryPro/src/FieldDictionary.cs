/*
 * Indexes every field element of every class in a project XML tree by the pair of its class guid
 * and field guid. Each entry also keeps the field's zero-based position among its class's direct
 * field children. The constructor builds the whole index once. Callers then test for a field, read
 * its element and position, and remove entries they have consumed. Lookups for a missing pair
 * return null or position 0 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
  internal class FieldDictionary
  {
    private static readonly Logger Log = Logger.GetTransConfLogger();

    /// <summary>
    /// Key is (class guid, field guid); value is (position within the class, field element).
    /// </summary>
    private readonly Dictionary<Tuple<Guid, Guid>, Tuple<int, XElement>> _fieldsDictionary =
      new Dictionary<Tuple<Guid, Guid>, Tuple<int, XElement>>();

    public FieldDictionary(XElement projectNode)
    {
      if (projectNode == null)
      {
        Log.LogWarning("FieldDictionary: The <project> node must exist in a valid KTT project xml.");
        throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
      }

      CreateDictionary(projectNode);
    }

    public bool ContainsField(Guid classGuid, Guid fieldGuid)
    {
      return _fieldsDictionary.ContainsKey(
        new Tuple<Guid, Guid>(classGuid, fieldGuid));
    }

    public XElement GetField(Guid classGuid, Guid fieldGuid)
    {
      var key = new Tuple<Guid, Guid>(classGuid, fieldGuid);
      return _fieldsDictionary.ContainsKey(key) ?
        _fieldsDictionary[key].Item2 : null;
    }

    public int GetFieldPosition(Guid classGuid, Guid fieldGuid)
    {
      var key = new Tuple<Guid, Guid>(classGuid, fieldGuid);
      // A missing pair also yields 0, which is the same as the first field's position, so a caller
      // that must tell these apart checks ContainsField first.
      return _fieldsDictionary.ContainsKey(key) ?
        _fieldsDictionary[key].Item1 : 0;
    }

    public void RemoveField(Guid classGuid, Guid fieldGuid)
    {
      _fieldsDictionary.Remove(new Tuple<Guid, Guid>(classGuid, fieldGuid));
    }

    protected void AddField(string classGuid, string fieldGuid, XElement fieldNode, int position)
    {
      var key = CreateTuple(classGuid, fieldGuid);

      // On a duplicate key the first occurrence wins and later ones are ignored, but the caller's
      // counter has already advanced, so the next field still gets its true index.
      if (!_fieldsDictionary.ContainsKey(key))
      {
        _fieldsDictionary.Add(key, Tuple.Create(position, fieldNode));
      }
    }

    private void CreateDictionary(XElement projectNode)
    {
      // Descendants also finds nested classes, while Elements("field") takes only direct children,
      // so each class numbers its own fields from 0.
      var classes = projectNode.Descendants("class");

      foreach (var @class in classes)
      {
        var fields = @class.Elements("field");
        int fieldCount = 0;

        foreach (var currentField in fields)
        {
          // The class's guid attribute must exist, or reading Value throws. The field guid comes
          // from ElementCorrection.GetOrCreateGuidOnXElement for every field, including duplicates
          // that AddField skips.
          AddField(@class.Attribute("guid").Value,
            ElementCorrection.GetOrCreateGuidOnXElement(currentField), currentField, fieldCount++);
        }
      }
    }

    private Tuple<Guid, Guid> CreateTuple(string classGuid, string fieldGuid)
    {
      // Guid.Parse throws FormatException on text that is not a guid, which aborts building the
      // whole dictionary.
      return Tuple.Create(
        Guid.Parse(classGuid),
        Guid.Parse(fieldGuid));
    }
  }
}
