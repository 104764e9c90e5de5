/*
 * Extension methods that report whether a given Action-typed handler is in a delegate's invocation
 * list. The five overloads differ only in how many generic arguments the Action takes. Each
 * returns false for a null source or handler, and otherwise compares the handler with every entry
 * of the source's invocation list.
 */
using System;

namespace SVGImporter.Utils
{
    public static class SVGDeleagate
    {
        /// <summary>
        /// Extends Delegate rather than one specific type, so any delegate or event field can be
        /// tested. A null source still reaches the body, because extension calls are static.
        /// </summary>
        public static bool IsRegistered(this Delegate source, Action compare)
        {
            if (source == null || compare == null)
                return false;

            // For a single-target delegate, this list holds just the delegate itself.
            Delegate[] delegates = source.GetInvocationList();

            if (delegates == null || delegates.Length == 0)
                return false;

            for (int i = 0; i < delegates.Length; i++)
            {
                // Delegate.Equals needs the same delegate type, target and method. A handler
                // wrapped in a different delegate type, or a compare combined from several
                // handlers, therefore matches no entry.
                if (delegates[i].Equals(compare))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same check as the parameterless overload; T is inferred from the compare argument.
        /// </summary>
        public static bool IsRegistered<T>(this Delegate source, Action<T> compare)
        {
            if (source == null || compare == null)
                return false;

            Delegate[] delegates = source.GetInvocationList();

            if (delegates == null || delegates.Length == 0)
                return false;

            for (int i = 0; i < delegates.Length; i++)
            {
                if (delegates[i].Equals(compare))
                    return true;
            }

            return false;
        }

        public static bool IsRegistered<T1, T2>(this Delegate source, Action<T1, T2> compare)
        {
            if (source == null || compare == null)
                return false;

            Delegate[] delegates = source.GetInvocationList();

            if (delegates == null || delegates.Length == 0)
                return false;

            for (int i = 0; i < delegates.Length; i++)
            {
                if (delegates[i].Equals(compare))
                    return true;
            }

            return false;
        }

        public static bool IsRegistered<T1, T2, T3>(this Delegate source, Action<T1, T2, T3> compare)
        {
            if (source == null || compare == null)
                return false;

            Delegate[] delegates = source.GetInvocationList();

            if (delegates == null || delegates.Length == 0)
                return false;

            for (int i = 0; i < delegates.Length; i++)
            {
                if (delegates[i].Equals(compare))
                    return true;
            }

            return false;
        }

        public static bool IsRegistered<T1, T2, T3, T4>(this Delegate source, Action<T1, T2, T3, T4> compare)
        {
            if (source == null || compare == null)
                return false;

            Delegate[] delegates = source.GetInvocationList();

            if (delegates == null || delegates.Length == 0)
                return false;

            for (int i = 0; i < delegates.Length; i++)
            {
                if (delegates[i].Equals(compare))
                    return true;
            }

            return false;
        }
    }
}
