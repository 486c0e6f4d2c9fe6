/*
 * Holds batch fields for COM clients in an OrderedDictionary that is the working store, alongside
 * a typed List for callers that want direct access. Add, Count, Item and Remove act on the
 * dictionary. Fields rebuilds the list from the dictionary, or fills an empty dictionary from the
 * list, and its setter replaces both.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  ClassInterface(ClassInterfaceType.None),
  Guid("00060002-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class BatchFieldsAdapter : IBatchFieldsAdapter
  {
    private OrderedDictionary m_props;

    private List<BatchFieldAdapter> fields;

    public BatchFieldsAdapter()
    {
      m_props = new OrderedDictionary();

      fields = new List<BatchFieldAdapter>();
    }


    #region IBatchFieldsAdapter Members

    /// <summary>
    /// A key already present is ignored without error, so the first item added under a key is the
    /// one kept.
    /// </summary>
    public void Add(IBatchFieldAdapter Item, string Key)
    {
      if (!m_props.Contains(Key))
      {
        m_props.Add(Key, Item);
      }
    }

    public int Count
    {
      get
      {
        return m_props.Count;
      }
    }

    /// <summary>
    /// Key text that parses as an integer is used as a position, so "2" returns the third entry;
    /// any other text is a key, and an unknown key returns null.
    /// </summary>
    public IBatchFieldAdapter Item(ref object Key)
    {
      int keyint = 0;

      string keyvalue = Key.ToString();

      if (int.TryParse(keyvalue, out keyint))
      {
        return m_props[keyint] as IBatchFieldAdapter;
      }
      else
      {
        return m_props[keyvalue] as IBatchFieldAdapter;
      }
    }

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
        fields = new List<BatchFieldAdapter>();
      }
    }

    /// <summary>
    /// With entries present, each get returns a new list, so changes to a list returned earlier are
    /// lost; only when the dictionary is empty are the list's items copied into it under their
    /// Name.
    /// </summary>
    public List<BatchFieldAdapter> Fields 
    { 
      get 
      {
        //Add native fields to fields list
        if (m_props.Count > 0)
        {
          fields = new List<BatchFieldAdapter>();
          for (int i = 0; i < m_props.Count; i++)
          {
            fields.Add(m_props[i] as BatchFieldAdapter);
          }
        }
       //Add fields from fields list to native fields
        else if (fields.Count > 0)
          for(int i = 0; i < fields.Count; i++) 
          {
            m_props.Add(fields[i].Name, fields[i]);
          }
        

        return fields;
      }

      set 
      {
        this.fields = value;
        OrderedDictionary newProps = new OrderedDictionary();
        //set native fields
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
