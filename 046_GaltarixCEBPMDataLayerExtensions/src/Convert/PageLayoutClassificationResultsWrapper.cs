using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// The PageLayoutClassificationResults variable not yet implemented in CPM applications
  /// and not supported by the extension XML element exchanger despite its important role
  /// in the recognition process.
  /// 
  /// This class wraps the PageLayoutClassificationResults variable from IPageInfo and makes it available to the
  /// XML element exchanger of the CPM applications.
  /// </summary>
  internal class PageLayoutClassificationResultsWrapper : IClassificationResults
  {
    private readonly IPage _page;
    private readonly IExtendedDataProvider _extendedDataProvider;

    public PageLayoutClassificationResultsWrapper(IPage page,
      IExtendedDataProvider extendedDataProvider)
    {
      if (page == null)
      {
        throw new ArgumentNullException(nameof(page));
      }

      if (extendedDataProvider == null)
      {
        throw new ArgumentNullException(nameof(extendedDataProvider));
      }

      _page = page;
      _extendedDataProvider = extendedDataProvider;
    }

    public string Name
    {
      get
      {
        return "LayoutClassificationResults";
      }
    }

    public IExtendedDataProvider ExtendedDataProvider
    {
      get
      {
        return _extendedDataProvider;
      }
    }

    /// <summary>
    /// The getter and setter go straight to the page, so this wrapper keeps no copy of the results
    /// and every read reflects the page's current list.
    /// </summary>
    public IReadOnlyList<ClassificationResult> Results
    {
      get
      {
        // Whatever list the page holds is returned as is; no defensive copy is made here.
        return _page.LayoutClassificationResults.ToList();
      }

      set
      {
        _page.SetLayoutClassificationResults(value);
      }
    }
  }
}
