using System.Collections.Generic;

namespace RaltaRix {
    /// <summary>
    /// The catalog that a selection picks its assets from. The game supplies it.
    /// </summary>
    public interface IAssetList<TTemplate> {
        IList<TTemplate> assets { get; }
        TTemplate Get(string assetName);
    }
}
