/*
 * Exposes a selection as the assets it holds, with a membership test per asset.
 */
using System.Collections.Generic;

namespace RaltaRix {
    public interface IAssetSelection : IEnumerable<UnityEngine.Object> {
        bool this[UnityEngine.Object asset] { get; }
    }
}
