/*
 * Holds a private string-to-int dictionary created empty with each instance.
 */
using System.Collections.Generic;
public class D { Dictionary<string, int> d = new Dictionary<string, int>(); }
