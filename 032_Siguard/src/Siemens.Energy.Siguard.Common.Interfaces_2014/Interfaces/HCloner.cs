/*
 * Makes deep copies by reflection. DeepCopy hands the object to Process, which rebuilds arrays,
 * classes and array-holding structs field by field. Strings and structs without array fields are
 * reused as they are. Static counters limit how many elements of an array of certain element type
 * names are copied. TurboCopy seeds them from an IConfigData before copying, and Process updates
 * NoPMUs, NoPMUServers, NoMeasurementChannels and NoSites when it meets PMUDev, PDCServer,
 * PMUServer and ISD objects. All of this state is shared, so every copy runs under CountLock and
 * the counters are reset to -1 afterwards. Fields whose name contains "IDConfigData" are never
 * copied.
 */
using System;
using System.Reflection;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    public static class HCloner
    {
        /// <summary>
        /// Last used index per counted element type; while a counter is -1, Process copies no
        /// elements of arrays of that type.
        /// </summary>
        private static int NoPMUDevs = -1;
        private static int NoPDCServers = -1;
        private static int NoMeasurements = -1;
        private static int NoSites = -1;
        private static int NoCalculations = -1;
        private static int NoApplicationResults = -1;
        private static int NoFunctions = -1;
        private static int NoNoseCurves = -1;
        private static int NoPSRs = -1;
        private static int NoISDs = -1;
        private static int NoPMUs = -1;
        private static int NoPMUServers = -1;
        private static int NoMeasurementChannels = -1;
        /// <summary>
        /// Guards the static counters. TurboCopy takes the lock and then calls DeepCopy, which
        /// takes it again; C# locks are reentrant, so this nesting is allowed.
        /// </summary>
        private static readonly object CountLock = new object();

        private static void ResetCounts()
        {
            // Restores every counter to -1 so the next copy starts with no limits from this one.
            NoPMUDevs = NoPDCServers = NoMeasurements = NoSites = NoCalculations = -1;
            NoApplicationResults = NoFunctions = NoNoseCurves = NoPSRs = NoISDs = -1;
            NoPMUs = NoPMUServers = NoMeasurementChannels = -1;
        }

        public static T DeepCopy<T>(this T obj)
        {
            lock (CountLock)
            {
            try
            {
                // A null object is reported but not rejected; Process then returns null.
                if (obj == null)
                {
                    ErrorInfoHandler.Show(" Object cannot be null ", "DeepCopy");
                }

                // Any exception ends here: it is reported and the source object itself is returned
                // in place of a copy. The finally block clears the counters in every case.
                return (T)Process(obj);
            }
            catch (Exception ex)
            {
                ErrorInfoHandler.Show(ex.Message + ex.StackTrace, " DeepCopy ");
                return obj;
            }
            finally
            {
                ResetCounts();
            }
            }
        }

        public static IConfigData TurboCopy(this IConfigData obj)
        {
            IConfigData ISDConfigurationCopy = null;

            lock (CountLock)
            {
            try
            {
                if (obj == null)
                {
                    // Unlike DeepCopy, a null argument throws. The catch below reports it, and the
                    // method returns null.
                    throw new ArgumentNullException("Object cannot be null");
                }

               // Seeds the top-level counters from the configuration so only used entries of each
               // array are copied; NoPMUs, NoSites and the server counters come from the objects
               // Process meets along the way.
               NoPMUDevs = obj.NoPMUDevs;
               NoPDCServers = obj.NoPDCServers;
               NoMeasurements = obj.NoMeasurements;
               NoCalculations = obj.NoCalculations;
               NoApplicationResults = obj.NoApplicationResults;
               NoFunctions = obj.NoFunctions;
               NoNoseCurves = obj.NoNoseCurves;

               NoPSRs = obj.NoPSRs; 
               NoISDs = obj.NoISDs;
               // DeepCopy resets every counter when it finishes, including the ones seeded here.
               ISDConfigurationCopy = HCloner.DeepCopy<IConfigData>(obj);

            }
            catch (Exception Ex)
            { ErrorInfoHandler.Show(Ex.Message + Ex.StackTrace, " TurboCopy "); }
            }
            return ISDConfigurationCopy;
        }

        /// <summary>
        /// Returns a copy of obj, null for null input, and null when anything inside fails, so a
        /// failing branch leaves a null in the copy.
        /// </summary>
        private static object Process(object obj)
        {
            try
            {
                bool ObjHasArray = false;
                if (obj == null)
                {
                    return null;
               }

                Type objectType = obj.GetType();

                // Strings are immutable, so the same instance is reused.
                if (objectType == typeof(string))
                   return obj;

                if (objectType.IsValueType)
                {
                    try
                    {
                        // Structs whose full type name contains the PSR type name are reused as
                        // they are, without scanning their fields.
                        if (objectType.FullName.ToString().IndexOf("Siemens.Energy.Siguard.Engineer.Common.Interfaces.PSR") >= 0)
                            return obj;
                        FieldInfo[] fileInfos =
                                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                        foreach (FieldInfo fileInfo in fileInfos)
                        {
                            object fieldValue = fileInfo.GetValue(obj);
                            // Looks for any array-valued field, skipping fields named with
                            // "IDConfigData". The first one found marks the struct as needing a
                            // rebuild.
                            if ((fileInfo.Name.IndexOf("IDConfigData") < 0) && fieldValue != null && fieldValue.GetType() != null && fieldValue.GetType().IsArray)
                            {
                                ObjHasArray = true;
                                break;
                            }
                        }
                    }
                    catch (Exception Ex)
                    { ErrorInfoHandler.Show(Ex.Message + Ex.StackTrace, " DeepCopy "); }

                    // A struct without arrays can be returned as is; storing it into a field or
                    // array element copies its value.
                    if (!ObjHasArray)
                        return obj;

                    // Rebuilds the struct so its arrays are copied too. Null fields and fields
                    // whose name contains "IDConfigData" keep their default value.
                    object copyValueType = Activator.CreateInstance(obj.GetType());
                    FieldInfo[] declaredFieldsValueType =
                                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                    foreach (FieldInfo fileInfo in declaredFieldsValueType)
                    {
                        object fieldValue = fileInfo.GetValue(obj);

                        if ((fileInfo.Name.IndexOf("IDConfigData") < 0) && fieldValue != null)
                        {
                            fileInfo.SetValue(copyValueType, Process(fieldValue));
                        }
                    }
                    return copyValueType;
                }
                else if (objectType.IsArray)
                {
                    // The target has the full source length; entries beyond the copied count stay
                    // null or default.
                    Type type = objectType.GetElementType();
                    Array sourceArray = obj as Array;
                    Array targetArray = Array.CreateInstance(type, sourceArray.Length);

                    // to allow counted array
                    int NoCountedArray = -1;
                    // i is the number of elements to copy. For counted types, counter n gives n +
                    // 1; e.g. NoPMUs = 2 copies PMUs[0..2] and leaves slots 3 to 99 null. While
                    // the counter is -1, i stays 0 and nothing is copied.
                    int i = 0;
                    // Matches only the simple type name, so any element type with one of these
                    // names, in any namespace, is counted.
                    switch (type.Name)
                    {
                        case "PDCServer":
                            if (NoPDCServers != -1)
                            {
                                NoCountedArray = NoPDCServers + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "PMUServer":
                            if (NoPMUServers != -1)
                            {
                                NoCountedArray = NoPMUServers + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "PMUServerMC":
                            if (NoMeasurementChannels != -1)
                            {
                                NoCountedArray = NoMeasurementChannels + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "NoseCurve":
                            if (NoNoseCurves != -1)
                            {
                                NoCountedArray = NoNoseCurves + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "PMUDev":
                            if (NoPMUDevs != -1)
                            {
                                NoCountedArray = NoPMUDevs + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "PMU":
                            if (NoPMUs != -1)
                            {
                                NoCountedArray = NoPMUs + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "Calculation":
                            if (NoCalculations != -1)
                            {
                                NoCountedArray = NoCalculations + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "ApplicationResult":
                            if (NoApplicationResults != -1)
                            {
                                NoCountedArray = NoApplicationResults + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "Func":
                            if (NoFunctions != -1)
                            {
                                NoCountedArray = NoFunctions + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "PSR":
                            if (NoPSRs != -1)
                            {
                                NoCountedArray = NoPSRs + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "ISD":
                            if (NoISDs != -1)
                            {
                                NoCountedArray = NoISDs + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "SSite":
                            if (NoSites != -1)
                            {
                                NoCountedArray = NoSites + 1;
                                i = NoCountedArray;
                            }
                            break;
                        case "Measurement":
                            if (NoMeasurements != -1)
                            {
                                NoCountedArray = NoMeasurements + 1;
                                i = NoCountedArray;
                            }
                            break;
                        default:
                            // Arrays of every other element type are copied in full.
                            i = sourceArray.Length;
                            break;
                    }

                    for (int j = 0; j < i; j++)
                    {
                        // Each element is copied recursively, so nested classes and counters are
                        // processed per element.
                        targetArray.SetValue(Process(sourceArray.GetValue(j)), j);
                    }

                    // targetArray already has the source array's type, so it is returned
                    // unchanged.
                    return Convert.ChangeType(targetArray, obj.GetType());
                }
                else if (objectType.IsClass)
                {
                    object copyValue = null;
                    PMUDev PMUDevObj;
                    PDCServer PDCServerObj;
                    PMUServer PMUServerObj;
                    ISD ISDObj;

                    // The four counting cases store the object's own count before its fields are
                    // copied below, so the array fields that follow are cut to that count. A later
                    // object of the same type overwrites the counter.
                    switch (objectType.Name)
                    {
                        case "PMUDev":
                            {
                                // A PMUDev with NoPMUs -1 sets the counter to -1, so its PMUs
                                // array is copied with no elements.
                                if ((PMUDevObj = obj as PMUDev) != null)
                                    NoPMUs = PMUDevObj.NoPMUs;
                                else
                                    NoPMUs = -1;
                                copyValue = Activator.CreateInstance(obj.GetType());
                                break;
                            }
                        case "PDCServer":
                            {
                                if ((PDCServerObj = obj as PDCServer) != null)
                                    NoPMUServers = PDCServerObj.NoPMUServers; 
                                else
                                    NoPMUServers = -1;
                                copyValue = Activator.CreateInstance(obj.GetType());
                                break;
                            }
                        case "PMUServer":
                            {
                                if ((PMUServerObj = obj as PMUServer) != null)
                                    NoMeasurementChannels = PMUServerObj.NoMeasurementChannels;
                                else
                                    NoMeasurementChannels = -1;
                                copyValue = Activator.CreateInstance(obj.GetType());
                                break;
                            }

                        case "ISD":
                            {
                                if ((ISDObj = obj as ISD) != null)
                                    NoSites = ISDObj.NoSites;
                                else
                                    NoSites = -1;
                                copyValue = Activator.CreateInstance(obj.GetType());
                                break;
                            }

                        case "ReadOnlyIPAddress":   // mono's IPAddress.None, Any, Loopback: shared, their address in the base class
                            return obj;
                        case "IPAddress":
                            {
                                // IPAddress has no parameterless constructor, so it is created
                                // with a zero address, and the reflection loop below then copies
                                // its fields.
                                copyValue = Activator.CreateInstance(obj.GetType(), new object[] {0});
                                break;
                            }
                        default:
                            {
                                try
                                {
                                    // If creation fails, copyValue stays null and the field
                                    // copying below throws. The outer catch then reports the error
                                    // and returns null for this object.
                                    copyValue = Activator.CreateInstance(obj.GetType());
                                }
                                catch (Exception ex)
                                {
                                    ErrorInfoHandler.Show(ex.Message, "HCloner.DeepCopy:" + objectType.Name);
                                }
                                break;
                            }
                    }

                    // Copies every instance field, public and private, recursively; null fields
                    // and fields whose name contains "IDConfigData" keep the value the new
                    // instance already has.
                    FieldInfo[] declaredFields =
                               objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                   
                    foreach (FieldInfo fieldInfo in declaredFields)
                    {
                        object fieldValue = fieldInfo.GetValue(obj);

                        if ((fieldInfo.Name.IndexOf("IDConfigData") < 0) && fieldValue != null)
                        {
                            fieldInfo.SetValue(copyValue, Process(fieldValue));
                        }
                    }
                    return copyValue;
                }

           // Reached only for types that are neither string, value type, array nor class.
           ErrorInfoHandler.Show("unknown type", "DeepCopy");
           return null;
            }
            catch (Exception ex)
            {
                // Errors are reported here and become a null copy of this subtree, so DeepCopy's
                // own catch does not see them.
                ErrorInfoHandler.Show(ex.Message.ToString(), "Process");
                return null;
            }
        }
    }
}
