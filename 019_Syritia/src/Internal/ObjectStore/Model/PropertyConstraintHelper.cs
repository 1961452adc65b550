/*
 * Checks values of AutomationObject properties against the PropertyConstraintAttribute entries
 * found on the object's interface type. GetPropertyAttributes finds those attributes on the named
 * property of InterfaceType, falling back to the interfaces it inherits. IsValidChar uses them to
 * filter single keystrokes, and Validate dispatches each attribute by its Type to a matching
 * check. Each check appends its attribute to a shared failure list, which Validate either returns
 * or throws as a PropertyConstraintException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Syritia.ObjectStore.DomainObjects;
using System.Reflection;

namespace Syritia.Internal.ObjectStore.Model
{
  public static class PropertyConstraintHelper
  {
    /// <summary>
    /// Filters keystrokes: backspace (8) always passes, and a MinMax constraint allows only digits,
    /// '.', ',' and '-'. Any other constraint type except the four skipped ones throws.
    /// </summary>
    public static bool IsValidChar(Syritia.Internal.ObjectStore.Model.AutomationObject obj, string propertyName, char value)
    {
      int dec = value;

      if (dec == 8)
      {
        return true;
      }

      bool res = true;
      foreach (PropertyConstraintAttribute condition in GetPropertyAttributes<PropertyConstraintAttribute>(obj, propertyName))
      {
        if (condition.Type == PropertyConstraintType.RegularExpression ||
          condition.Type == PropertyConstraintType.UniqueInContext ||
          condition.Type == PropertyConstraintType.ByteCharacter ||
          condition.Type == PropertyConstraintType.ValueList)
        { /* nothing to do for this property */ }
        else
        if (condition.Type == PropertyConstraintType.MinMax)
        {
          // Example: '7' (55) and '-' (45) pass, while 'a' (97) sets the result to false; the loop
          // still runs to the end, so an unsupported constraint type later in the list still
          // throws.
          if (((dec > 57 || dec < 48) && dec != 46 && dec != 44 && dec != 45))
            res = false;
        }
        else
          throw new NotImplementedException(condition.Type.ToString());
      }
      return res;
    }

    public static PropertyConstraintAttribute[] Validate(Syritia.Internal.ObjectStore.Model.AutomationObject obj, string propertyName, object value)
    {
      // Collects the failures and returns them without throwing.
      return Validate(obj, propertyName, value, false);
    }

    public static PropertyConstraintAttribute[] Validate(Syritia.Internal.ObjectStore.Model.AutomationObject obj, string propertyName, object value, bool raiseExceptions)
    {
      List<PropertyConstraintAttribute> failedConstraints = new List<PropertyConstraintAttribute>();

      foreach (PropertyConstraintAttribute condition in GetPropertyAttributes<PropertyConstraintAttribute>(obj, propertyName))
      {
        if (condition.Type == PropertyConstraintType.RegularExpression)
        {
          ValidateRegularExpression(condition, value, failedConstraints);
        }
        else if (condition.Type == PropertyConstraintType.UniqueInContext)
        {
          ValidateUniqueInContext(condition, value, failedConstraints, obj, propertyName);
        }
        else if (condition.Type == PropertyConstraintType.ByteCharacter)
        {
          ValidateByteChar(condition, value, failedConstraints);
        }
        else if (condition.Type == PropertyConstraintType.MinMax)
        {
          ValidateMinMax(condition, value, failedConstraints);
        }
        else if (condition.Type == PropertyConstraintType.ValueList)
        {
          ValidateValueList(condition, value, failedConstraints);
        }
        else { throw new NotImplementedException(condition.Type.ToString()); }
      }

      // With raiseExceptions set, the exception carries the same array that would otherwise be
      // returned; with no failures an empty array is returned, never null.
      if (failedConstraints.Count > 0)
      {
        PropertyConstraintAttribute[] res = failedConstraints.ToArray();
        if (raiseExceptions)
        {
          throw new PropertyConstraintException(res);
        }
        else
        {
          return res;
        }
      }

      return new PropertyConstraintAttribute[0];
    }

    private static void ValidateMinMax(PropertyConstraintAttribute propertyConstraint, object value, List<PropertyConstraintAttribute> failedConstraints)
    {
      // Both bounds are inclusive: for MinValue 0 and MaxValue 10, the values 0 and 10 pass and 11
      // fails. Comparer.DefaultInvariant needs the value to be comparable with the bounds, so
      // mixing types such as int and double raises ArgumentException.
      if (Comparer.DefaultInvariant.Compare(value, propertyConstraint.MinValue) < 0 ||
        Comparer.DefaultInvariant.Compare(value, propertyConstraint.MaxValue) > 0)
      {
        failedConstraints.Add(propertyConstraint);
      }
    }

    private static void ValidateByteChar(PropertyConstraintAttribute propertyConstraint, object value, List<PropertyConstraintAttribute> failedConstraints)
    {
      string value_str = value.ToString();
      for (int i = 0; i < value_str.Length; i++)
      {
        // The first character above code 255 fails the check once and ends the loop; for example
        // "Grüße" passes and "€5" fails. The value must not be null, since ToString is called on
        // it.
        if (value_str[i] > 255)
        {
          failedConstraints.Add(propertyConstraint);
          return;
        }
      }
    }

    private static void ValidateUniqueInContext(PropertyConstraintAttribute propertyConstraint, object value, List<PropertyConstraintAttribute> failedConstraints, Syritia.Internal.ObjectStore.Model.AutomationObject obj, string propertyName)
    {
      // A null object, name or value counts as unique, and so does an object without a parent.
      if (obj != null && propertyName != null && value != null)
      {
        Syritia.Internal.ObjectStore.Model.AutomationComposite parent = obj.Parent;

        if (parent != null)
        {
          foreach (Syritia.Internal.ObjectStore.Model.AutomationObject sibling in parent.GetChildren())
          {
            if (sibling != obj)
            {
              // Reads the sibling's own public property of that name by reflection, so siblings
              // whose type lacks it are skipped.
              PropertyInfo siblingProperty = sibling.GetType().GetProperty(propertyName);
              if (siblingProperty != null)
              {
                object siblingValue = siblingProperty.GetValue(sibling, null);
                // A match needs the same runtime type and a zero comparison, so an int 5 and a
                // long 5 are not duplicates; the first match ends the search, so the constraint is
                // added only once.
                if (siblingValue != null && siblingValue.GetType() == value.GetType() && Comparer.DefaultInvariant.Compare(siblingValue, value) == 0)
                {
                  failedConstraints.Add(propertyConstraint);
                  return;
                }
              }
            }
          }
        }
      }
    }

    private static void ValidateRegularExpression(PropertyConstraintAttribute propertyConstraint, object value, List<PropertyConstraintAttribute> failedConstraints)
    {
      // Regex.IsMatch succeeds if the pattern matches anywhere in the text, so an unanchored
      // pattern such as [0-9]+ accepts "a1".
      if (!Regex.IsMatch(value.ToString(), propertyConstraint.RegularExpression))
      {
        failedConstraints.Add(propertyConstraint);
      }
    }

    private static void ValidateValueList(PropertyConstraintAttribute propertyConstraint, object value, List<PropertyConstraintAttribute> failedConstraints)
    {
      Array values = propertyConstraint.ValueList;
      // A null or empty list lets no value pass; otherwise a zero comparison with any entry
      // returns early, and only a value matching no entry is recorded as a failure.
      if (values != null && values.Length > 0)
      {
        for (int i = 0; i < values.Length; i++)
        {
          if (Comparer.DefaultInvariant.Compare(values.GetValue(i), value) == 0)
          {
            return;
          }
        }
      }

      failedConstraints.Add(propertyConstraint);
    }

    private static T[] GetPropertyAttributes<T>(Syritia.Internal.ObjectStore.Model.AutomationObject obj, string propertyName) where T : Attribute
    {
      return GetPropertyAttributes<T>(obj.InterfaceType, propertyName);
    }

    private static T[] GetPropertyAttributes<T>(Type interfaceType, string propertyName) where T : Attribute
    {
      // Type.GetProperty on an interface does not see properties of the interfaces it extends, so
      // the search falls back to each inherited interface and returns the first non-empty result.
      PropertyInfo proInfo = interfaceType.GetProperty(propertyName);
      if (proInfo != null)
      {
        T[] res = proInfo.GetCustomAttributes(typeof(T), true) as T[];
        if (res != null && res.Length > 0)
        {
          return res;
        }
      }
      foreach (Type baseType in interfaceType.GetInterfaces())
      {
        T[] res = GetPropertyAttributes<T>(baseType, propertyName);
        if (res != null && res.Length > 0)
        {
          return res;
        }
      }
      // When no attributes are found the result is an empty array, so callers loop zero times and
      // Validate reports no failures.
      return new T[0];
    }
  }
}
