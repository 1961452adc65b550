/*
 * Holds the name of an IO driver for XML serialization, and turns dotted instance paths into a
 * compact token list. Each path becomes a NameTokens value split into segments, with any leading
 * part up to a closing parenthesis kept on the first segment. CompareTo orders these values and
 * places ResGlobalVars and shorter paths first. NameTokensTree adds the segment arrays, in the
 * order given, to a tree of NameTokensBranch nodes and flattens that tree into names, braces and a
 * final "0".
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common
{
    public class PreInitializedIOs : MarshalByRefObject
    {
        private string ioDriver;

        public PreInitializedIOs()
        {
            ioDriver = string.Empty;
        }

        public override object InitializeLifetimeService()
        {
            return null; // null lifetime overrides the .MarshalByRefObject
        }
        [XmlAttribute]
        public string IoDriver
        {
            get
            {
                return ioDriver;
            }
            set
            {
                ioDriver = value;
            }
        }
    }

    internal struct NameTokens : IComparable<NameTokens>
    {
        public NameTokens(string nameTokens, object value, int index)
            : this()
        {
            Index = index;
            Value = value;
            NameTokensUnsplit = nameTokens;
            NameTokensSplit = SplitInstancePath(nameTokens);
        }

        /// <summary>
        /// When the path contains '(' everything up to the first ')' is kept as one piece and glued
        /// to the first segment, so "(3)Res.Prog.x" gives ["(3)Res", "Prog", "x"], while
        /// "Res.Prog.x" splits at every dot.
        /// </summary>
        private static string[] SplitInstancePath(string value)
        {
            string addedOffsetToBehindIndex = string.Empty;
            int indexEnd = value.IndexOf('(');
            if (indexEnd != -1)
            {
                indexEnd = value.IndexOf(')');
                if (indexEnd != -1)
                {
                    addedOffsetToBehindIndex = value.Substring(0, indexEnd + 1);
                    value = value.Substring(indexEnd + 1);
                }
            }
            string[] splits = value.Split(new char[] { '.' });
            // Add index back to variable
            if ((!string.IsNullOrEmpty(addedOffsetToBehindIndex)) && splits.Length > 0)
                splits[0] = addedOffsetToBehindIndex + splits[0];
            return splits;
        }

        public int CompareTo(NameTokens other)
        {
            int compareResult = 0;
            string[] otherNameTokensSplit = other.NameTokensSplit;
            int length = this.NameTokensSplit.Length;
            if (otherNameTokensSplit.Length < length)
            {
                length = otherNameTokensSplit.Length;
            }
            for (int index = 0; index < length; ++index)
            {
                // Segments are compared ordinally without case and only up to the shorter path's
                // length, so "A.B" and "a.b.c" compare equal.
                compareResult = string.Compare(NameTokensSplit[index], otherNameTokensSplit[index], StringComparison.OrdinalIgnoreCase);
                if (compareResult != 0)
                {
                    // A difference in the second segment decides on its own, except that
                    // ResGlobalVars comes before any other name there; for two-segment paths this
                    // rule applies instead of the length rule below.
                    if (index == 1)
                    {
                        if (compareResult < 0 && string.Compare(otherNameTokensSplit[index], "ResGlobalVars", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Move ResGlobalVars to top of list
                            compareResult = 1;
                            break;
                        }
                        else if (compareResult > 0 && string.Compare(NameTokensSplit[index], "ResGlobalVars", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Move ResGlobalVars to top of list
                            compareResult = -1;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (index == length - 1)
                    {
                        // At the last shared segment the shorter path sorts first whatever the
                        // letters say, e.g. "A.B.Z" comes before "A.B.C.D".
                        if (compareResult < 0 && otherNameTokensSplit.Length < NameTokensSplit.Length)
                        {
                            // Move other to top of list
                            compareResult = 1;
                            break;
                        }
                        else if (compareResult > 0 && otherNameTokensSplit.Length > NameTokensSplit.Length)
                        {
                            // Move this to top of list
                            compareResult = -1;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        // A difference in any other segment, such as the first, keeps the plain
                        // alphabetical result.
                        break;
                    }
                }
            }
            return compareResult;
        }

        public object Value { get; private set; }

        public string NameTokensUnsplit { get; private set; }

        public string[] NameTokensSplit { get; private set; }

        public int Index { get; private set; }

        /// <summary>
        /// Rejoins the segments with dots, which gives back the original path including any
        /// parenthesised prefix; a default value has no segments and yields an empty string.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;
            if (NameTokensSplit != null)
            {
                result = string.Join(".", NameTokensSplit);
            }
            return result;
        }
    }

    /// <summary>
    /// One node of the path tree; children keep the order in which they were added and may repeat a
    /// name.
    /// </summary>
    internal class NameTokensBranch
    {
        private string name;
        private List<NameTokensBranch> branches = new List<NameTokensBranch>();

        public NameTokensBranch(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Adds the segment at index under this node and descends to the next one. A repeated name
        /// gets a second sibling when it is the path's last segment or when the existing node has
        /// no children. Find returns the earliest node with that name, so the descent continues
        /// into the existing node and the new sibling stays a leaf. Adding "R.P.x" twice therefore
        /// leaves P with children x and x.
        /// </summary>
        public void AddNameTokensBranch(string[] splitedNameTokens, int index)
        {
            if (splitedNameTokens.Length > index)
            {
                if (!NameTokensTree.Contains(branches, splitedNameTokens[index]))
                {
                    branches.Add(new NameTokensBranch(splitedNameTokens[index]));
                }
                else if (index == splitedNameTokens.Length - 1)
                {
                    branches.Add(new NameTokensBranch(splitedNameTokens[index]));
                }
                else
                {
                    NameTokensBranch result = NameTokensTree.Find(branches, splitedNameTokens[index]);
                    if (result.BranchesCount == 0)
                    {
                        branches.Add(new NameTokensBranch(splitedNameTokens[index]));
                    }
                }

                NameTokensBranch branch = NameTokensTree.Find(branches, splitedNameTokens[index]);
                branch.AddNameTokensBranch(splitedNameTokens, index + 1);
            }
        }

        /// <summary>
        /// Writes this node's name, then, only if it has children, "{", each child in order and
        /// "}"; R with children P and Q, where P has child x, gives R { P { x } Q }.
        /// </summary>
        public void GetNameTokens(List<string> nameTokens)
        {
            nameTokens.Add(name);

            if (branches.Count != 0)
            {
                nameTokens.Add("{");
                for (int index = 0; index < branches.Count; index++)
                {
                    branches[index].GetNameTokens(nameTokens);
                }

                nameTokens.Add("}");
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public int BranchesCount
        {
            get
            {
                return branches.Count;
            }
        }
    }

    internal class NameTokensTree
    {
        private List<NameTokensBranch> branches = new List<NameTokensBranch>();

        /// <summary>
        /// Paths are added in array order, which fixes the order of siblings and so of the output.
        /// </summary>
        public NameTokensTree(NameTokens[] nameTokens)
        {
            foreach (NameTokens item in nameTokens)
            {
                AddNameTokensBranch(item.NameTokensSplit);
            }
        }

        public void AddNameTokensBranch(string[] splitedNameTokens)
        {
            int index = 0;
            if (splitedNameTokens.Length > index)
            {
                // The root level never adds a duplicate name, unlike the deeper levels.
                if (!Contains(branches, splitedNameTokens[index]))
                {
                    branches.Add(new NameTokensBranch(splitedNameTokens[index]));
                }
                NameTokensBranch branch = NameTokensTree.Find(branches, splitedNameTokens[index]);
                branch.AddNameTokensBranch(splitedNameTokens, index + 1);
            }
        }

        public string[] GetNameTokens()
        {
            List<string> nameTokens = new List<string>();
            // Tokens are produced only when all paths share one first segment; with several roots
            // the result holds just the final "0".
            if (branches.Count > 0)
            {
                // Track all the way back to root
                if (branches.Count == 1)
                {
                    // Root has only one element
                    branches[0].GetNameTokens(nameTokens);
                }

                // Track back to branches with multiple leafs
                while (nameTokens.Count > 0 && nameTokens[nameTokens.Count - 1] == "}")
                {
                    // Dropping trailing closing braces turns R { P { x y } } for the paths R.P.x
                    // and R.P.y into R { P { x y.
                    nameTokens.RemoveAt(nameTokens.Count - 1);
                }
            }

            // Add this string to the end to avoid problem with the way the resulting string array is intepreted in the function TranslateDebugArrayToBinary
            nameTokens.Add("0");

            return nameTokens.ToArray();
        }

        /// <summary>
        /// Names match exactly and with case, although CompareTo ignores case, so paths that differ
        /// only in case form separate branches.
        /// </summary>
        public static bool Contains(List<NameTokensBranch> l, string name)
        {
            return l.Exists(delegate(NameTokensBranch temp)
            {
                return temp.Name == name;
            });
        }

        /// <summary>
        /// Returns the first node with the name, or null; every caller in this file adds the name
        /// first, so there the result is never null.
        /// </summary>
        public static NameTokensBranch Find(List<NameTokensBranch> l, string name)
        {
            if (Contains(l, name))
            {
                return l.Find(delegate(NameTokensBranch temp)
                {
                    return temp.Name == name;
                });
            }

            return null;
        }
    }
}
