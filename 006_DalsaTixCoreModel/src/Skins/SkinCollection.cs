/*
 * Keeps a serializable list of skins with no two sharing both skin id and version; AddUnique adds
 * a skin only when Find matches none, and AddUniqueRange passes each incoming skin through
 * AddUnique.
 */
using Agility.Common.Validation;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    /// <summary>
    /// Collection of skins.
    /// </summary>
    [CollectionDataContract]
    public class SkinCollection: BaseCollection<Skin>
    {
        public void AddUnique(Skin skin)
        {
            ArgumentValidator.ValidateForNotNull("skin", skin);

            // Same id with another version counts as a distinct skin, so both are kept.
            var foundSkin = Find(x => x.SkinId== skin.SkinId && x.Version == skin.Version);
            
            if (foundSkin == null)
            {
                Add(skin);
            }
        }

        public void AddUniqueRange(SkinCollection skins)
        {
            ArgumentValidator.ValidateForNotNull("skins", skins);

            // Duplicates inside the incoming collection are dropped too, since each is checked
            // against skins added before it.
            foreach (var item in skins)
            {
                AddUnique(item);
            }
        }
    }
}
