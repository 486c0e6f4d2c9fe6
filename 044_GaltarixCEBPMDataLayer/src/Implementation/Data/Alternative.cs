namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
  using System;
  using System.Globalization;

  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.CEBPM.DataLayer.Caching;
  using Galtarix.CEBPM.DataLayer.Domain;
  using Galtarix.CEBPM.DataLayer.Properties;

  public class Alternative : CellBaseData, IAlternative
  {
    #region Fields

    /// <summary>
    /// Each instance needs its own scope because the read-only test captures this instance's
    /// _field.
    /// </summary>
    private SynchronizationScope _sync;
    private FieldEntity _field;

    private int _pageIndex;

    private double _confidence;
    #endregion

    /// <summary>
    /// Passing a null field means the scope never reports read-only until Field is set.
    /// </summary>
    [Obsolete("Used for serialization purposes. Do not use in production code.")]
    public Alternative()
      : this(null)
    {
    }
    
    public Alternative(FieldEntity field)
    {
      _field = field;
      CreateSynchronizationScope();
    }

    #region Properties

    /// <summary>
    /// Gets or sets the page index where alternative is found.
    /// </summary>
    [ObjectTypeMember]
    public int PageIndex
    {
      get { return Sync.Read(() => _pageIndex); }
      set { Sync.Write(() => _pageIndex = value); }
    }

    /// <summary>
    /// Gets or sets a confidence value for this alternative field.
    /// </summary>
    /// <remarks>Value should be between 0 and 1 (inclusive). If you want to specify confidence out of 100, set a 
    /// value between 0 and 100 (inclusive) diveded by 100.</remarks>
    [ObjectTypeMember]
    public double Confidence
    {
      get { return Sync.Read(() => _confidence); }
      
      set 
      {
        // The accepted range is -1 to 1, so negative confidences down to -1 pass this check.
        if (value < -1 || value > 1) 
        {
          throw new ArgumentOutOfRangeException("value", string.Format(CultureInfo.InvariantCulture, Resources.ConfidenceShoulbeBeBetweenZeroAndOne, "Alternative"));
        }

        // The range check runs outside the write scope, so out-of-range values throw even when the
        // field is not locked.
        Sync.Write(() => _confidence = value);
      }
    }

    internal FieldEntity Field
    {
      get { return _field; }
      set { _field = value; }
    }
    #endregion

    #region Methods

    internal override SynchronizationScope Sync
    {
      get { return _sync; }
    }

    internal Alternative Clone()
    {
      // MemberwiseClone copies the _sync reference, whose lambdas capture the original; a new
      // scope is required so the clone checks its own field.
      var clone = MemberwiseClone() as Alternative;
      clone.CreateSynchronizationScope();
      return clone;
    }

    private void CreateSynchronizationScope()
    {
      // Read-only is evaluated on each access, so locking the owner later takes effect
      // immediately; a missing field or owner counts as writable.
      _sync = SynchronizationScope.Create(
        () => _field != null && _field.Owner != null && _field.Owner.IsReadOnly,
        null);
    }
    #endregion
  }
}
