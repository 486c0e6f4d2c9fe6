/*
 * Holds index fields in an OrderedDictionary that serves Count, Item and Remove, and mirrors them
 * into a typed List through Fields. Add gives concrete IndexFieldAdapter items a key that no other
 * entry uses and writes that key into the field's Name, so the stored key and the Name stay equal.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  ClassInterface(ClassInterfaceType.None),
  Guid("00040004-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class IndexFieldsAdapter : IIndexFieldsAdapter
  {
    private OrderedDictionary m_props;

    private List<IndexFieldAdapter> fields;

    public IndexFieldsAdapter()
    {
      m_props = new OrderedDictionary();

      fields = new List<IndexFieldAdapter>();
    }


    #region IIndexFieldsAdapter Members

    /// <summary>
    /// For other IIndexFieldAdapter implementations the key is used as given, and a duplicate key
    /// makes OrderedDictionary.Add throw ArgumentException.
    /// </summary>
    public void Add(IIndexFieldAdapter Item, string Key)
    {
      if (Item is IndexFieldAdapter)
      {
        Key = getUniqueKey(Key);
        ((IndexFieldAdapter)Item).Name = Key;
      }

      m_props.Add(Key, Item);
    }

    /// <summary>
    /// Appends 1, 2, 3 and so on to the key until the result is free: with "Amount" and "Amount1"
    /// already stored, "Amount" becomes "Amount2".
    /// </summary>
    private string getUniqueKey(string Key)
    {
      string localKey = Key;

      int counter = 0;

      while (m_props.Contains(localKey))
      {
        counter++;
        localKey = Key + counter.ToString();
      }

      return localKey;
    }
    public int Count
    {
      get
      {
        return m_props.Count;
      }
    }

    public IIndexFieldAdapter Item(ref object Key)
    {
      int keyint = 0;

      string keyvalue = Key.ToString();

      if (int.TryParse(keyvalue, out keyint))
      {
        return m_props[keyint] as IIndexFieldAdapter;
      }
      else
      {
        return m_props[keyvalue] as IIndexFieldAdapter;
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

      // Once the last entry is gone, the list is reset as well, so a later Fields get has nothing
      // to copy back into the dictionary.
      if (m_props.Count == 0)
        fields = new List<IndexFieldAdapter>();
    }

    /// <summary>
    /// Concrete items are listed as themselves; entries of any other IIndexFieldAdapter type come
    /// out as null because of the as cast.
    /// </summary>
    public List<IndexFieldAdapter> Fields 
    { 
       get 
       {
        //Add from native fields
         if (m_props.Count > 0) {
           fields = new List<IndexFieldAdapter>();
          for(int i = 0; i < m_props.Count; i++) 
          {
            fields.Add(m_props[i] as IndexFieldAdapter);
          }
        
         }
        //Add from fields list
        else if (fields.Count > 0)
          for(int i = 0; i < fields.Count; i++) 
          {
            m_props.Add(fields[i].Name, fields[i]);
          }
        
        
        return fields;
      }

      set 
      {
        fields = value;
        OrderedDictionary newProps = new OrderedDictionary();
        //Set to native field list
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
