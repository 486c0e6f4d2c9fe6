/*
 * Carries report data as a jagged object array plus a FunctionDataCollection. The static helper
 * copies a rectangular T[,] into the jagged T[][] shape, which DataContractSerializer can
 * serialize, unlike multidimensional arrays.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ReportObjectArrayData
    {
        public ReportObjectArrayData()
        {
            Initialize();
        }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", 
            Justification = "Predefined Names or values")]
        public object[][] Data
        {
            get;
            set;
        }

        [DataMember]
        public FunctionDataCollection FunctionData
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "0#",
            Justification = "Predefined Names or values")]
        public static T[][] ConvertTwoDimArrayToJaggedArray<T>(T[,] objectArray)
        {
            T[][] jaggedArray = null;
            // A null or empty input, such as a T[0,3], returns null rather than an empty array.
            if (objectArray != null && objectArray.Length > 0)
            {
                try
                {
                    int totalItems = objectArray.Length;
                    int firstDimLength = objectArray.GetLength(0);
                    // Length counts all elements, so dividing by the row count gives columns: a
                    // 3×4 array gives 12 / 3 = 4. There is at least one row here, so the division
                    // cannot be by zero.
                    int secondDimLength = totalItems / firstDimLength;

                    jaggedArray = new T[firstDimLength][];

                    for (int i = 0; i < firstDimLength; i++)
                    {
                        T[] tempArray = new T[secondDimLength];
                        for (int j = 0; j < secondDimLength; j++)
                        {
                            // Copies element by element; reference-type items are shared with the
                            // source, not cloned.
                            tempArray[j] = objectArray[i, j];
                        }
                        jaggedArray[i] = tempArray;
                    }
                }
                catch (SystemException)
                {
                    // Any SystemException during the copy yields null instead of a partly filled
                    // result.
                    jaggedArray = null;
                }
            }
            return jaggedArray;
        }

        public virtual void Dispose()
        {
        }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
