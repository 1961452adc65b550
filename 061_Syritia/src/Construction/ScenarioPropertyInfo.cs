/*
 * Wraps a reflected property so that reads, custom attributes and accessors pass straight through
 * to the wrapped PropertyInfo, while writes to a scenario can run as an undoable store command. It
 * also works out which limits and values of the named attribute a scenario can actually take. When
 * the scenario has no material number, candidates are tried on a mock copy against the products
 * recommended for the scenario's station. Otherwise they are checked against the realizing
 * features of the scenario's own material.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Atom;
using Syritia.Recommendation;
using Syritia.Common;

namespace Syritia.Construction
{
    internal class ScenarioPropertyInfo : PropertyInfo, IScenarioPropertyInfo
    {
        /// <summary>
        /// Used only by GetMax to compare a feature's minimum with the current maximum; the default
        /// comparer needs the values to be mutually comparable.
        /// </summary>
        static readonly Comparer<object> comparer = Comparer<object>.Default;
        private readonly PropertyInfo property;
        private readonly IProductRecommendation productRecommendation;
        private readonly IConstructor constructor;

        public ScenarioPropertyInfo(PropertyInfo property, IProductRecommendation productRecommendation, IConstructor constructor)
        {
            this.property = property;
            this.productRecommendation = productRecommendation;
            this.constructor = constructor;
            // Name is the key for every attribute lookup in GetMin, GetMax and GetValues, so it
            // must match the scenario's attribute name.
            Name = String.Intern(property.Name);
        }
        
        public override string Name { get; }

        public override Type DeclaringType => property.DeclaringType;

        public override Type ReflectedType => property.ReflectedType;

        public override Type PropertyType => property.PropertyType;

        public override PropertyAttributes Attributes => property.Attributes;

        public override bool CanRead => property.CanRead;

        public override bool CanWrite => property.CanWrite;

        public override object[] GetCustomAttributes(bool inherit) => property.GetCustomAttributes(inherit);
        
        public override bool IsDefined(Type attributeType, bool inherit) => property.IsDefined(attributeType, inherit);

        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture) => property.GetValue(obj, invokeAttr, binder, index, culture);

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, CultureInfo culture)
        {
            var scenario = (IAttributeBlock)obj;
            var context = scenario.Document().ActiveCommandContext;
            // With a required command, the write and the follow-up station update run inside one
            // command on the active context; otherwise the value is set directly, with no
            // attribution scope and no constructor update.
            if (context.CommandRequired)
            {
                new DelegateObjectStoreCommand("Edit.Update.Value", () =>
                {
                    // The attribution scope ends before the constructor update, so only the
                    // property write happens inside it.
                    using (scenario.Attribution())
                    {
                        property.SetValue(scenario, value, invokeAttr, binder, index, culture);
                    }
                    var attribute = property.GetCustomAttribute<AttributeCategoryAttribute>();
                    // Properties without an AttributeCategoryAttribute, or of the Experience kind,
                    // do not trigger a rebuild of the station.
                    if (attribute != null && attribute.Kind != AttributeKind.Experience)
                    {
                        this.constructor.Update(scenario.Station());
                    }
                })
                .Execute(context);
            }
            else
            {
                property.SetValue(obj, value, invokeAttr, binder, index, culture);
            }
        }

        public override MethodInfo[] GetAccessors(bool nonPublic) => property.GetAccessors(nonPublic);

        public override MethodInfo GetGetMethod(bool nonPublic) => property.GetGetMethod(nonPublic);

        public override MethodInfo GetSetMethod(bool nonPublic) => property.GetSetMethod(nonPublic);

        public override ParameterInfo[] GetIndexParameters() => property.GetIndexParameters();
        
        public override object[] GetCustomAttributes(Type attributeType, bool inherit) => property.GetCustomAttributes(attributeType, inherit);

        /// <summary>
        /// Unlike GetMax, the minimum is not narrowed by product availability.
        /// </summary>
        public object GetMin(object obj) => ((IAttributeBlock)obj).GetAttribute(Name).Value.Min;

        public object GetMax(object obj)
        {
            var scenario = (IAttributeBlock)obj;
            var max = scenario.GetAttribute(Name).Value.Max;
            // The maximum is only ever raised here, and only when no product currently fits the
            // scenario: a range feature's minimum replaces it if that value makes some product
            // selectable. For example, with max 10 and a feature whose range starts at 16, the
            // mock is set to 16 and max becomes 16 if a product is then found; later features
            // compare against the raised value.
            if (String.IsNullOrEmpty(scenario.MaterialNumber))
            {
                var area = scenario.Station();
                if (area != null && !productRecommendation.SelectProducts(scenario, area).Any())
                {
                    var mock = new AttributeBlockMock(scenario);
                    foreach (var feature in GetFeatures(scenario))
                    {
                        if (feature.GetAttribute(Name).Value.Kind == AttributeValueKind.Range)
                        {
                            var value = feature.GetAttribute(Name).Value.Min;
                            if (comparer.Compare(value, max) > 0)
                            {
                                mock.SetAttributeValue(Name, value);
                                if (productRecommendation.SelectProducts(mock, area).Any())
                                {
                                    max = value;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With a fixed material, the limit is the largest maximum among that material's
                // features that realize the scenario.
                max = productRecommendation.GetMaterial(scenario.MaterialNumber).GetRealizingFeatures(scenario).Max(pair => pair.Feature.GetAttribute(Name).Value.Max);
            }
            return max;
        }

        public IReadOnlyList<object> GetValues(object obj)
        {
            var scenario = (IAttributeBlock)obj;
            var attribute = scenario.GetAttribute(Name);
            // The mock takes each candidate value in turn, so the real scenario is never changed
            // while testing.
            var mock = new AttributeBlockMock(scenario);
            HashSet<object> validValues = new HashSet<object>();
            if (String.IsNullOrEmpty(scenario.MaterialNumber))
            {
                var area = scenario.Station();
                foreach (var value in attribute.Value.Values)
                {
                    // Without a station nothing can be recommended, so every value is kept;
                    // do-not-care values are always kept.
                    if (area != null && !value.IsDoNotCare())
                    {
                        mock.SetAttributeValue(Name, value);
                        if (productRecommendation.SelectProducts(mock, area).Any())
                        {
                            validValues.Add(value);
                        }
                    }
                    else
                    {
                        validValues.Add(value);
                    }
                }
            }
            else
            {
                var product = productRecommendation.GetMaterial(scenario.MaterialNumber);
                foreach (var value in attribute.Value.Values)
                {
                    if (!value.IsDoNotCare())
                    {
                        mock.SetAttributeValue(Name, value);
                        // A value is valid when the chosen material still has a feature that
                        // realizes the mock with that value.
                        if (product.GetRealizingFeatures(mock).Any())
                        {
                            validValues.Add(value);
                        }
                    }
                    else
                    {
                        validValues.Add(value);
                    }
                }
            }
            // Filtering the original list keeps the attribute's own value order: values A, B, C
            // with valid set {C, A} give A, C.
            return scenario.GetAttribute(Name).Value.Values.Where(value => validValues.Contains(value)).ToArray();
        }

        private IEnumerable<IAttributeBlock> GetFeatures(IAttributeBlock scenario)
        {
            // Candidate features come from products selected for the interface type and station,
            // limited to features of the same interface type.
            return productRecommendation.SelectProducts(scenario.InterfaceType, scenario.Station()).SelectMany(product => product.GetFeatures()).Where(f => f.InterfaceType == scenario.InterfaceType);
        }
    }
}
