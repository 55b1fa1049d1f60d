namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// Defines how the target matches its items against a filter property bag. The numbers are
    /// posted as they are.
    /// </summary>
    public enum FilterMode
    {
        /// <summary>An item matches when it holds every filter property with an equal value.</summary>
        ValueMatchAll = 1,
        /// <summary>An item matches when it holds at least one filter property with an equal value.</summary>
        ValueMatchAny = 2,
        /// <summary>An item matches when it holds no filter property with an equal value.</summary>
        ValueMatchNone = 3,
        /// <summary>An item matches when it holds every filter tag, whatever the value.</summary>
        AllPropertiesExist = 4
    }
}
