using System;
using System.ComponentModel;
using System.Globalization;

namespace Syritia.ObjectStore.DomainObjects
{
   /// <summary>
   /// Converts between ModuleTypeInfo and string.
   /// </summary>
   public class DomainModuleTypeConverter : TypeConverter
   {
      /// <summary>
      /// Determines whether the object value of a specific type can be converted into another type.
      /// </summary>
      /// <param name="context">A ITypeDescriptorContext that provides a format context.</param>
      /// <param name="destinationType">The Type to which the converter is trying to convert the object.</param>
      /// <returns>
      /// True if this converter can perform the conversion. 
      /// </returns>
      public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
      {
         // Conversion from string is not overridden, so the converter only works one way, for
         // display.
         if ( destinationType == typeof(string))
            return true;
         return base.CanConvertTo (context, destinationType);
      }

      /// <summary>
      /// Converts the given value object to the specified type, using the specified context and culture information. 
      /// </summary>
      /// <param name="context">A ITypeDescriptorContext that provides a format context.</param>
      /// <param name="culture">A System.Globalization.CultureInfo. If null, the current culture is assumed.</param>
      /// <param name="value">The System.Object to convert.</param>
      /// <param name="destinationType">The System.Type to convert the value parameter to.</param>
      /// <returns>
      /// An System.Object that represents the converted value. 
      /// </returns>
      /// <exception cref="System.ArgumentNullException">The destinationType parameter is null. </exception>
      /// <exception cref="System.ArgumentException">The value parameter is not null or an instance of ModuleTypeInfo( for conversion from ModuleTypeInfo to string), the destinationType is not null or the value parameter does not match destinationType.</exception>
      /// <exception cref="System.NotSupportedException">The conversion cannot be performed. </exception>
      public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
      {
         // null shows as "(none)" for strings; for any other destination type null is returned
         // without a check.
         if (value == null)
         {
            if (destinationType == typeof(string))
               return "(none)";
            else
               return null;
         }

         // A non-null value must implement IDomainModuleType; this is checked before the
         // destination type.
         IDomainModuleType moduleType = value as IDomainModuleType;
         if (moduleType == null)
            throw new ArgumentException("Must be of type ModuleType.", "value");

         if (destinationType != typeof(string))
            throw new ArgumentException("Must be of type System.String.", "destinationType");
         // Invariant culture keeps the text the same on every machine. Example: name "Core",
         // version 2.1, catalog "Main" gives "Core, Version=2.1, Catalog=Main".
         return string.Format (CultureInfo.InvariantCulture, "{0}, Version={1}, Catalog={2}",
            moduleType.SimpleName, moduleType.Version, moduleType.SourceCatalogName);
      }
   }
}
