/*
 * Small LINQ-like helpers over any IEnumerable. They apply a delegate to each element in order,
 * build a new List, test membership, or join elements into a string with a separator. None of them
 * change the source. ToCommaList delegates to ToSepList, and Union and UnionMultiple share the
 * same order-preserving skip of items already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Automaton.Extentions {
   public static class IEnumerableExtentions {
      public static void ForEach<T>(this IEnumerable<T> list, Action<T> action){
         foreach (T element in list) {
            action(element);
         }
      }
      public static bool TrueForAll<T>(this IEnumerable<T> list, Predicate<T> predicate){
         foreach (T element in list) {
            if (!predicate(element)){
               return false;
            }
         }
         return true;
      }
      /// <summary>
      /// Count() is used only to size the list, so the source is enumerated twice; the output has
      /// one entry per element seen in the loop.
      /// </summary>
      public static IEnumerable<T> CopyModified<T>(this IEnumerable<T> list, Func<T, T> action){
         List<T> result = new List<T>(list.Count());
         foreach (T element in list) {
            result.Add(action(element));
         }
         return result;
      }
      public static IEnumerable<T> FindAll<T>(this IEnumerable<T> list, Predicate<T> predicate){
         List<T> result = new List<T>();
         foreach (T element in list) {
            if (predicate(element))
               result.Add(element);
         }
         return result;
      }
      public static T Find<T>(this IEnumerable<T> list, Predicate<T> predicate){
         foreach (T element in list) {
            if (predicate(element))
               return element;
         }
         // When nothing matches, the result is default(T): null for references and zero for
         // numbers, so a stored null or zero looks the same as no match.
         return default(T);
      }
      public static string ToSepList<T>(this IEnumerable<T> list, string sep){
         String result = "";
         string conjunction = "";
         foreach (T element in list) {
            // Elements whose text is empty are dropped with no separator, e.g. a, "", b with ","
            // gives "a,b".
            if (element.ToString() != "") {
               result += string.Format("{0}{1}", conjunction, element);
               conjunction = sep;
            }
         }
         return result;
      }
      /// <summary>
      /// Keeps list1 as it is, duplicates included, then appends the items of list2 not yet
      /// present, so [1,1,2] with [2,3,3] gives [1,1,2,3].
      /// </summary>
      public static List<T> Union<T>(this IEnumerable<T> list1, IEnumerable<T> list2){
         List<T> result = new List<T>(list1);
         foreach (T element in list2) {
            if (!result.Contains(element))
               result.Add(element);
         }
         return result;
         
      }
      public static List<T> UnionMultiple<T>(this IEnumerable<T> list1, IEnumerable<IEnumerable<T>> listOfLists){
         List<T> result = new List<T>(list1);
         foreach (IEnumerable<T> list in listOfLists) {
            foreach (T element in list) {
               if (!result.Contains(element))
                  result.Add(element);
            }
         }
         return result;
      }
      public static bool SharesMemberWith<T>(this IEnumerable<T> list1, IEnumerable<T> list2){
         foreach (T element in list1) {
            if (list2.Contains(element))
               return true;
         }
         return false;
      }
      public static string ToCommaList<T>(this IEnumerable<T> list){
         return ToSepList(list, ",");
      }
   }
}
