/*
 * Stores links in an OrderedDictionary keyed by destination, so each destination holds at most one
 * link. Add, Item and Remove act on the dictionary. Links copies the dictionary into a typed List,
 * and its setter rebuilds the dictionary from a list, which is how Deserialize restores saved
 * links.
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
  Guid("0004000C-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true),
  Serializable()
  ]
  public class LinksAdapter : ILinksAdapter
  {
    private OrderedDictionary m_props;

    private List<LinkAdapter> links;

    public LinksAdapter()
    {
      m_props = new OrderedDictionary();

      links = new List<LinkAdapter>();
    }

    #region ILinksAdapters Members

    public void Add(string source, Int16 sourceType, string destination)
    {
      // The link object is created here from the three parts; a destination that is already stored
      // makes OrderedDictionary.Add throw ArgumentException.
      ILinkAdapter link = new LinkAdapter() { Destination = destination, Source = source, SourceType = sourceType };

      m_props.Add(destination, link);
    }

    public int Count
    {
      get
      {
        return m_props.Count;
      }
    }

    /// <summary>
    /// A key whose text parses as an integer is used as a position, so 0 gives the first link; any
    /// other text is a destination, and an unknown destination returns null.
    /// </summary>
    public ILinkAdapter Item(ref object Key)
    {
      int keyint = 0;

      string keyvalue = Key.ToString();

      if (int.TryParse(keyvalue, out keyint))
      {
        return m_props[keyint] as ILinkAdapter;
      }
      else
      {
        return m_props[keyvalue] as ILinkAdapter;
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

      // The list is reset after every removal, not only when the dictionary becomes empty, so it
      // stays empty until Links is read again.
      links = new List<LinkAdapter>();
    }

    public void RemoveAll()
    {
      m_props.Clear();
      links = new List<LinkAdapter>();
    }

    #endregion

    #region ISerialize Members

    public int ClassVersion
    {
      get { return 1; }
    }

    /// <summary>
    /// Writing goes through the Links getter, so the saved list is a fresh snapshot of the
    /// dictionary in its current order.
    /// </summary>
    public void Serialize(Serializer serializer)
    {
      serializer.WriteList<LinkAdapter>("Links", this.Links);
    }

    public void Deserialize(Deserialize deserializer, int classVersion)
    {
      this.Links = deserializer.ReadList<LinkAdapter>("Links");
    }

    public List<LinkAdapter> Links 
    { 
      get 
      {
        //Add from native fields
        if (m_props.Count > 0)
        {
          links = new List<LinkAdapter>();
          for (int i = 0; i < m_props.Count; i++)
          {
            links.Add(m_props[i] as LinkAdapter);
          }
        }
        //Add from fields
        else if (links.Count > 0)
          for(int i = 0; i < links.Count; i++) 
          {
            m_props.Add(links[i].Destination, links[i]);
          }
        
        return links;
      }

      set 
      {
        this.links = value;
        OrderedDictionary newProps = new OrderedDictionary();
        //Add to native fields
        for(int i = 0; i < value.Count; i++) 
        {
          newProps.Add(value[i].Destination, value[i]);
        }

        m_props = newProps;
      }
    }

    #endregion
  }
}
