/*
 * Keeps custom properties in an OrderedDictionary keyed by name, with insertion order preserved
 * for lookup by position. Add, Count, Item, Remove and RemoveAll act on the dictionary. Properties
 * converts between the dictionary and a typed List, and Serialize and Deserialize save and restore
 * the collection through that property.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Interfaces.Capture.Export;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  ClassInterface(ClassInterfaceType.None),
  Guid("00040008-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class PropertiesAdapter : IPropertiesAdapter, ISerialize
  {
    private OrderedDictionary m_props;

    private List<PropertyAdapter> properties;

    public PropertiesAdapter()
    {
      m_props = new OrderedDictionary();

      properties = new List<PropertyAdapter>();
    }


    #region IPropertiesAdapter Members

    public void Add(string Name, string Value)
    {
      // A new property starts with Encrypted false because Add sets only Name and Value; a name
      // that is already stored makes OrderedDictionary.Add throw ArgumentException.
      IPropertyAdapter property = new PropertyAdapter();
      property.Name = Name;
      property.Value = Value;
      m_props.Add(Name, property);
    }

    public int Count
    {
      get
      {
        return m_props.Count;
      }
    }

    public IPropertyAdapter Item(ref object Key)
    {
      int keyint = 0;

      string keyvalue = Key.ToString();

      if (int.TryParse(keyvalue, out keyint))
      {
        return m_props[keyint] as IPropertyAdapter;
      }
      else
      {
        return m_props[keyvalue] as IPropertyAdapter;
      }
    }

    /// <summary>
    /// A numeric key removes by position and throws if it is out of range, while an unknown name is
    /// ignored; the list is cleared only when no entries remain.
    /// </summary>
    public void Remove(ref object Key)
    {
      int keyint = 0;

      string keyvalue = Key.ToString();

      if (int.TryParse(keyvalue, out keyint))
      {
        m_props.RemoveAt(keyint);
      }
      else
      {
        m_props.Remove(keyvalue);
      }

      if (m_props.Count == 0)
      {
        properties = new List<PropertyAdapter>();
      }
    }

    public void RemoveAll()
    {
      m_props.Clear();
      properties = new List<PropertyAdapter>();
    }

    #endregion

    #region ISerialize Members

    public int ClassVersion
    {
      get { return 1; }
    }

    public void Serialize(Serializer serializer)
    {
      serializer.WriteList<PropertyAdapter>("Properties", this.Properties);
    }

    /// <summary>
    /// Assigning through Properties replaces the whole dictionary, so any properties added before
    /// Deserialize runs are dropped.
    /// </summary>
    public void Deserialize(Deserialize deserializer, int classVersion)
    {
      this.Properties = deserializer.ReadList<PropertyAdapter>("Properties");
    }

    /// <summary>
    /// With entries present, each get builds a new list, so edits to a list returned earlier are
    /// lost; with no entries, the list's items are copied into the dictionary under their Name.
    /// </summary>
    public List<PropertyAdapter> Properties 
    { 
      get 
      {
        //Add from native fields
        if (m_props.Count > 0)
        {
          properties = new List<PropertyAdapter>();
          for (int i = 0; i < m_props.Count; i++)
          {
            properties.Add(m_props[i] as PropertyAdapter);
          }

        }
        //Add from fields
        else if (properties.Count > 0)
          for(int i = 0; i < properties.Count; i++) 
          {
            m_props.Add(properties[i].Name, properties[i]);
          }
        
        return properties;
      }

      set 
      {
        this.properties = value;
        // The new dictionary is swapped in only after every entry has been added, so a duplicate
        // Name that throws leaves the previous dictionary in place.
        OrderedDictionary newProps = new OrderedDictionary();
        //Set to native fields
        for(int i = 0; i < value.Count; i++) 
        {
          newProps.Add(value[i].Name, value[i]);
        }

        m_props = newProps;
      }
    }
    #endregion
  }
}
