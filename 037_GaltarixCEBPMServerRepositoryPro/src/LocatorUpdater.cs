/*
 * Rebuilds the order of a class node's locator elements so that inherited locators come first.
 * When the class sits directly inside another class element, that parent yields the derived
 * locators. A local locator with the same name as a derived one takes its place and is marked
 * derived="1". The other local locators follow with the derived attribute removed. All locators
 * are detached first and reinserted after the last field, or after the script element, with their
 * attribute order fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
  internal class LocatorUpdater
  {
    private readonly XElement _currentClassNode;
    private readonly XElement _parentClassNode;

    public LocatorUpdater(XElement currentClassNode)
    {
      _currentClassNode = currentClassNode;

      // The parent counts as a class only when the element is named "class"; otherwise no derived
      // locators are used.
      if (_currentClassNode.Parent != null &&
        _currentClassNode.Parent.Name == "class")
      {
        _parentClassNode = _currentClassNode.Parent;
      }
    }

    public void Update()
    {
      IEnumerable<XElement> derivedLocators = null;

      if (_parentClassNode != null)
      {
        derivedLocators = LocatorExtraction.CreateDerivedLocators(_parentClassNode);
      }

      var locators = _currentClassNode.Elements("locator");

      // The list is materialised before Remove, because Remove detaches the nodes and the lazy
      // query would then find nothing.
      var localLocators = locators.ToList();
      locators.Remove();

      AddDerivedLocators(derivedLocators, localLocators);
      AddLocalLocators(localLocators);
    }

    private void AddDerivedLocators(IEnumerable<XElement> derivedLocators, List<XElement> localLocators)
    {
      if (derivedLocators == null) 
        return;
      // With every locator detached, the anchor is the last field or the script element.
      var anchorNode = GetAnchorNode();

      foreach (var derivedLocator in derivedLocators)
      {
        // Matching is by name, and each local locator is removed once used, so it can replace only
        // one derived locator.
        var localLocator = localLocators.FirstOrDefault(local => NamesAreEqual(local, derivedLocator));
        if (localLocator != null)
        {
          localLocator.SetAttributeValue("derived", "1");
          localLocators.Remove(localLocator);
          anchorNode = AddLocatorToClassNode(localLocator, anchorNode);
        }
        else
        {
          anchorNode = AddLocatorToClassNode(derivedLocator, anchorNode);
        }
      }
    }

    private XElement AddLocatorToClassNode(XElement localLocator, XElement anchorNode)
    {
      ElementCorrection.FixAttributeOrder(localLocator, ElementCorrection.LocatorAttrOrder);
      anchorNode.AddAfterSelf(localLocator);
      return localLocator;
    }

    private bool NamesAreEqual(XElement x, XElement derivedLocator)
    {
      return x.Attribute("name").Value == derivedLocator.Attribute("name").Value;
    }

    private void AddLocalLocators(IEnumerable<XElement> localLocators)
    {
      // The anchor is now the last derived locator placed, so local locators follow the inherited
      // ones.
      var anchorNode = GetAnchorNode();
      foreach (var locator in localLocators)
      {
        locator.SetAttributeValue("derived", null);
        anchorNode = AddLocatorToClassNode(locator, anchorNode);
      }
    }

    private XElement GetAnchorNode()
    {
      return _currentClassNode.Elements("locator").LastOrDefault() ??
        _currentClassNode.Elements("field").LastOrDefault() ??
        _currentClassNode.Element("script");
    }
  }
}
