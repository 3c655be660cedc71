/*
 * Compares two object graphs recursively and reports each difference through
 * ErrorInfoHandler.Show, one message per finding. Value types are compared with Equals and strings
 * by value. Arrays are compared element by element, and classes field by field over all instance
 * fields. Arrays or objects that are the same reference in both graphs are also reported, which
 * lets it check that a deep copy shares nothing with its source.
 */
using System;
using System.Reflection;
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    public class Differ
    {
        public static void Check(object a, object b)
        {
           if(a == null && b == null)
           {
              return;
           }

           // Exactly one side null is a difference; both null counts as equal.
           if(a == null || b == null)
           {
              ErrorInfoHandler.Show(" Only one of the values is null. ", "Differ.Check");
              return;
           }

           Type ta = a.GetType();
           Type tb = b.GetType();
            if(ta != tb)
            {

             string s= string.Format("Types are not same, type(1)={0}, types(2)={1}",
                  ta.ToString(),tb.ToString());

              ErrorInfoHandler.Show(s, "Differ.Check");
              return;
            }

           //first handle value types
           if(ta.IsValueType)
           {
              // Boxed structs use ValueType.Equals, which compares the struct's fields.
              if(!a.Equals(b))
              {
                 ErrorInfoHandler.Show("Value types are not the same. ", "Differ.Check");
                 return;
              }
           }
          else if(a is string)
           {
            string sa = a as string;
            string sb = b as string;
            if(sa != sb)
             {
               ErrorInfoHandler.Show(" The values are different. ", "Differ.Check");
				        return;
             }
           }
          else if(a is Array)
           {
            Array aa = (Array)a;
            Array ab = (Array)b;
            // A shared array is reported, and its elements are still compared afterwards.
            if (object.ReferenceEquals(a, b))
            {
                ErrorInfoHandler.Show(" References are equal.", "Differ.Check");
            }
            if(aa.Length != ab.Length)
             {
               ErrorInfoHandler.Show(" The array lengths are different. ", "Differ.Check");
               return;
             }
            // Walks the second array in step with the first; this is safe because the lengths were
            // checked equal just above.
            System.Collections.IEnumerator eb = ab.GetEnumerator();
            foreach (object item in aa)
            {
                eb.MoveNext();
                Check(item, eb.Current);
            }
           }
          else if(ta.IsClass) //only class now
           {
               // handle reference types
            if (object.ReferenceEquals(a, b))
            {
                ErrorInfoHandler.Show(" References are equal.", "Differ.Check");
            }
            // Includes private fields and recurses into each one, so nested arrays, strings and
            // classes go through the same checks.
            FieldInfo[] fileInfos = ta.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (FieldInfo fileInfo in fileInfos)
            {
                object from = fileInfo.GetValue(a);
                object to = fileInfo.GetValue(b);
                Check(from, to);
             }
           }
       }
    }
}
