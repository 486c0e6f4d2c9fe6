/*
 * Finds a license provider in a product assembly by reflection, and tells whether an assembly is a
 * validated Project Builder assembly. GetLicenseProviderFromOemProduct takes the first type that
 * implements ILicenseProviderFactory, creates it and calls CreateLicenseProvider with a null
 * argument; a null assembly, no matching type or any exception all yield null.
 */
using System;
using System.Reflection;
using Galtarix.Transformation.Product;

namespace Galtarix.Transformation.Licensing
{
    internal class LicenseInfoResolver
    {
        /// <summary>
        /// Check whether one type is derived from one interface.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="criteria"></param>
        /// <returns></returns>
        private static bool InterfaceFilter(Type type, object criteria)
        {
            // Compares full type names as strings, so an interface with the same full name from
            // another loaded copy of the assembly also matches.
            return type.ToString() == criteria.ToString();
        }

        internal static ILicenseProvider GetLicenseProviderFromOemProduct(Assembly assembly)
        {
            if (assembly == null)
            {
                return null;
            }

            try
            {
                Type theSubType = null;
                var targetType = typeof (ILicenseProviderFactory).ToString();

                // The first matching type in GetTypes order wins; any further factories are
                // ignored.
                foreach (var type in assembly.GetTypes())
                {
                    var derivedTypes = type.FindInterfaces(InterfaceFilter, targetType);
                    if (derivedTypes.Length > 0)
                    {                                                                        
                        theSubType = type;
                        break;
                    }
                }

                if (theSubType == null)
                {
                    return null;
                }

                // Needs a parameterless constructor; if it is missing, the exception is caught and
                // null is returned.
                var instance = Activator.CreateInstance(theSubType);
                var method = theSubType.GetMethod("CreateLicenseProvider");
                if (method == null)
                {
                    return null;
                }

                // A result that is not an ILicenseProvider fails the cast, which the catch below
                // turns into null.
                return (ILicenseProvider)method.Invoke(instance, new object[]{null});

            }
            catch (Exception)
            {
                // don't care
            }

            return null;
        }        

        internal static bool InDesignMode(Assembly assembly)
        {
            if (assembly == null)
            {
                return false;
            }            

            // Both the assembly name prefix and a valid public key token are required; a matching
            // name alone is not enough.
            return assembly.ToString().StartsWith("ProjectBuilder") && AssemblyResolver.ValidatePublicKeyToken(assembly);
        }
    }
}
