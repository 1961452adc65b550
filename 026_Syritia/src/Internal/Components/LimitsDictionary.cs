using Syritia.Components;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Syritia.Internal.Components {
  
  /// <summary>
  ///   Makes sure that predefined limits are not modified. 
  /// </summary>
  internal class LimitsDictionary : IDictionary<string, string> {
    /// <summary>
    /// Holds predefined limits from the signed configuration plus any added at runtime; keys are
    /// compared with the default ordinal comparer.
    /// </summary>
    private readonly Dictionary<string, string> limits;
    /// <summary>
    /// Names loaded from signed configurations; any attempt to add, overwrite or remove one of
    /// these throws ReadOnlyLimitException.
    /// </summary>
    private readonly StringCollection predefinedLimitNames;

    /// <summary>
    /// Reading and verifying happen eagerly here, so a tampered or mismatched configuration makes
    /// construction throw.
    /// </summary>
    public LimitsDictionary(ISyritiaConfigurationService configurationService) {
      limits = new Dictionary<string, string>();
      predefinedLimitNames = new StringCollection();
      readLimitsConfiguration(configurationService);
    }

    /// <summary>
    /// Read configuration section and populate.
    /// </summary>
    /// <param name="configurationService">The configuration service.</param>
    private void readLimitsConfiguration(ISyritiaConfigurationService configurationService)
    {
      // Only the public half is embedded, so signatures can be checked but not produced from this
      // code.
      RSAParameters publicKey = new RSAParameters();
      publicKey.Modulus = System.Convert.FromBase64String("n5Gvy4/e+U4tWinUZc3rGdH0oT5XIw4nK7FwJKqV5cn5tlfznwkRFilV1LDsy39Chk7xDz2Sll+EsESUbBvetwGdBittHKr/98QfT2kQwayht031UCW0wyfADOjJsRuWA3jqbPiv+nzDYGFlDzRaUoPBoBf/JPGcK+mMhnEPUWs=");
    publicKey.Exponent = System.Convert.FromBase64String("AQAB");

      // The provider is disposed after loading; verification needs it only during construction.
      using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
      {
        //set the public key for signature verification
        rsa.ImportParameters(publicKey);

        // read all installed configurations
        LimitsConfiguration[] configurations =
          (LimitsConfiguration[])configurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.Limits");

        // No installed limits section leaves the dictionary empty, which the product and company
        // check then accepts.
        if (configurations != null)
        {
          foreach (LimitsConfiguration limitsConfiguration in configurations)
          {
            // Each configuration is verified on its own; one bad signature aborts loading even if
            // earlier ones were valid and already added.
            if (verifySignature(rsa, limitsConfiguration))
            {
              //add limits to limitsdictionary.
              addLimits(limitsConfiguration);
            }
            else
            {
              // Limits from configurations verified before this one stay in the dictionary, but
              // the constructor throws, so the instance is never returned.
              throw new GeneralSyritiaException("Limits configuration is compromised.");
            }
          }
        }
        //product and company name of entry assembly must match product and company of the limits configuration.
        if (!verifyProductAndCompany())
        {
          // Runs after all configurations are added, so Product and Company may come from any
          // verified configuration.
          throw new GeneralSyritiaException("The product or company name of the application assembly does not match the company and product name of the limits configuration.");
        }
      }
    }


    /// <summary>
    /// Validate the signature by computing the hash for 
    /// the limits list and  verifying the signed hash.
    /// </summary>
    /// <param name="rsa">The rsa.</param>
    /// <param name="limitsConfiguration">The limits configuration.</param>
    /// <returns></returns>
    private static bool verifySignature(RSACryptoServiceProvider rsa, LimitsConfiguration limitsConfiguration)
    {
      // Compute Hash
      byte[] hashValue = ComputeHashValue(limitsConfiguration.Limits);
      // Get signed bytes
      byte[] signedHashValue = System.Convert.FromBase64String(limitsConfiguration.Signature);

      // verify the signed hash
      return VerifySignedHashValue(rsa, hashValue, signedHashValue);
    }

    /// <summary>
    /// Computes the hash value, copy limitslist and sort on limit name to ensure hash is always the same.
    /// </summary>
    /// <param name="limits">The limits.</param>
    /// <returns></returns>
    private static byte[] ComputeHashValue(IList<Limit> limits)
    {
      // Sorting a copy keeps the caller's list order untouched while making the hash independent
      // of element order.
      List<Limit> sortedLimits = new List<Limit>(limits);
      // Ordinal comparison keeps the order, and so the hash, the same under every culture; the
      // signer must sort the same way.
      sortedLimits.Sort((Limit a, Limit b) => {return string.Compare(a.LimitName,b.LimitName,System.StringComparison.Ordinal);});
      StringBuilder stringList = new StringBuilder();

      //append all name and value to stringbuilder
      foreach (var limit in sortedLimits)
      {
        // Name and value are joined with no separator, so "ab"+"c" and "a"+"bc" hash the same; the
        // signature covers only this concatenation.
        stringList.Append(limit.LimitName);
        stringList.Append(limit.LimitValue);
      }
      // convert stringbuilder to bytes
      UnicodeEncoding enc = new UnicodeEncoding();
      // UnicodeEncoding gives UTF-16 little-endian with no byte order mark; the signer must encode
      // the same way or every check fails.
      byte[] originalData = enc.GetBytes(stringList.ToString());

      // Hash Data
      using (SHA1Managed sha1Hash = new SHA1Managed())
      {
        return sha1Hash.ComputeHash(originalData);
      }
    }

    /// <summary>
    /// Verify the signature, the hash and the signed hash with the public key in the rsa instance.
    /// </summary>
    /// <param name="rsa">The rsa.</param>
    /// <param name="hashValue">The hash value.</param>
    /// <param name="signedHashValue">The signed hash value.</param>
    /// <returns></returns>
    private static bool VerifySignedHashValue(RSACryptoServiceProvider rsa, byte[] hashValue, byte[] signedHashValue)
    {
      // PKCS#1 v1.5 verification of a SHA1 hash; the algorithm name must match the one used when
      // signing.
      RSAPKCS1SignatureDeformatter rsaDeformatter = new RSAPKCS1SignatureDeformatter(rsa);
      rsaDeformatter.SetHashAlgorithm("SHA1");
      return rsaDeformatter.VerifySignature(hashValue, signedHashValue);
    }

    /// <summary>
    /// Adds the limits to the limits and predefined names.
    /// </summary>
    /// <param name="limitsConfiguration">The limits configuration.</param>
    private void addLimits(LimitsConfiguration limitsConfiguration)
    {
      // Duplicate names, within one configuration or across several, make Dictionary.Add throw
      // ArgumentException.
      foreach (Limit limit in limitsConfiguration.Limits)
      {
        predefinedLimitNames.Add(limit.LimitName);
        limits.Add(limit.LimitName, limit.LimitValue);
      }
    }

    /// <summary>
    /// Verifies the product and company.
    /// </summary>
    /// <returns></returns>
    private bool verifyProductAndCompany()
    {
      //return true if dictionary empty.
      if (limits.Count == 0)
      {
        // With no limits there is nothing to bind to an application, so the check passes.
        return true;
      }

      bool productchecked = false, companychecked = false;
      // Null when running from unmanaged hosts or some test runners.
      Assembly assemblyToCheck = Assembly.GetEntryAssembly();

      //return true if assembly is unknown.
      if (assemblyToCheck == null)
      {
        // Without an entry assembly there is nothing to compare against, so the check passes.
        return true;
      }

      //cast attribbutes for both company and product.
      var productAttributes =
          Attribute.GetCustomAttribute(assemblyToCheck,
            typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
      // A missing attribute makes the matching check below fail instead of throwing.
      var companyAttribute = Attribute.GetCustomAttribute(assemblyToCheck,
        typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;

      //is product attribute valid and product name equal in signature?
      if (limits.ContainsKey("Product") && productAttributes != null &&
            limits["Product"] == productAttributes.Product)
      {
        // Comparison is exact and case-sensitive; both Product and Company limits must be present
        // once any limits exist.
        productchecked = true;
      }

      //is company attribute valid and company name equal in signature?
      if (limits.ContainsKey("Company") && companyAttribute != null &&
            limits["Company"] == companyAttribute.Company)
      {
        companychecked = true;
      }

      // Both must match; for example a matching Product with a different Company still fails.
      return productchecked && companychecked;
    }
    public void Add(string key, string value)
    {
      // Runtime keys that are not predefined may be added; a duplicate still throws from
      // Dictionary.Add.
      if (predefinedLimitNames.Contains(key))
      {
        throw new ReadOnlyLimitException();
      }
      limits.Add(key, value);
    }

    public bool ContainsKey(string key)
    {
      return limits.ContainsKey(key);
    }

    public ICollection<string> Keys
    {
      get { return limits.Keys; }
    }

    public bool Remove(string key)
    {
      // Returning false is kept for unknown keys; predefined keys throw instead.
      if (predefinedLimitNames.Contains(key))
      {
        throw new ReadOnlyLimitException();
      }
      return limits.Remove(key);
    }

    public bool TryGetValue(string key, out string value)
    {
      return limits.TryGetValue(key, out value);
    }

    public ICollection<string> Values
    {
      get { return limits.Values; }
    }

    /// <summary>
    /// Reading a missing key throws KeyNotFoundException from the inner dictionary.
    /// </summary>
    public string this[string key]
    {
      get
      {
        return limits[key];
      }
      set
      {
        // The setter can add new non-predefined keys as well as overwrite them.
        if (predefinedLimitNames.Contains(key))
        {
          throw new ReadOnlyLimitException();
        }
        limits[key] = value;
      }
    }

    public void Add(KeyValuePair<string, string> item)
    {
      if (predefinedLimitNames.Contains(item.Key))
      {
        throw new ReadOnlyLimitException();
      }
      ((ICollection<KeyValuePair<string, string>>)limits).Add(item);
    }

    /// <summary>
    /// Predefined limits survive Clear, so Count afterwards equals the number of predefined limits,
    /// not zero.
    /// </summary>
    public void Clear()
    {
      //remove only non-predefined limits
      StringCollection removeLimits = new StringCollection();
      // Names are collected first because removing while enumerating Keys would invalidate the
      // enumerator.
      foreach (string limitName in limits.Keys)
      {
        if (!predefinedLimitNames.Contains(limitName))
        {
          removeLimits.Add(limitName);
        }
      }
      foreach (string limitName in removeLimits)
      {
       limits.Remove(limitName); 
      }
    }

    public bool Contains(KeyValuePair<string, string> item)
    {
      return ((ICollection<KeyValuePair<string, string>>)limits).Contains(item);
    }

    public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
    {
      ((ICollection<KeyValuePair<string, string>>)limits).CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get { return limits.Count; }
    }

    /// <summary>
    /// Reports false because non-predefined entries stay writable even though predefined ones
    /// throw.
    /// </summary>
    public bool IsReadOnly
    {
      get { return false; }
    }

    /// <summary>
    /// Throws for a predefined key even when the value does not match and nothing would be removed.
    /// </summary>
    public bool Remove(KeyValuePair<string, string> item)
    {
      if (predefinedLimitNames.Contains(item.Key))
      {
        throw new ReadOnlyLimitException();
      }
      return ((ICollection<KeyValuePair<string, string>>)limits).Remove(item);
    }

    /// <summary>
    /// Enumerates predefined and runtime limits together.
    /// </summary>
    public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
      return limits.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return limits.GetEnumerator();
    }
  }
}
