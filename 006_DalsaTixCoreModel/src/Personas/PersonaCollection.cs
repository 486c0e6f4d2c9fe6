/*
 * Holds personas as a serializable collection contract. It can add a range of personas without
 * duplicating an identity id, skipping null input and null entries and keeping the first persona
 * seen for each id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Personas
{
    [CollectionDataContract]
    public class PersonaCollection : BaseCollection<Persona>
    {
        /// <summary>
        /// Adds each persona whose identity id is not held yet.
        /// </summary>
        public void AddUniqueRange(IEnumerable<Persona> personas)
        {
            if (personas != null)
            {
                foreach (Persona persona in personas)
                {
                    // Find runs against this collection after every Add, so a second persona with
                    // the same id inside personas itself is also dropped. A null Identity on
                    // either side throws.
                    if (persona != null && Find(x => x.Identity.Id == persona.Identity.Id) == null)
                    {
                        this.Add(persona);
                    }
                }
            }
        }
    }
}
