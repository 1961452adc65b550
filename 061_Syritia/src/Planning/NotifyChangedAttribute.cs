using System;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using ToolResources;
using Syritia.Recommendation;

namespace Syritia.Planning
{
    /// <summary>
    /// Posts one message listing the editable attributes whose previous value is no longer kept
    /// after validation.
    /// </summary>
    class NotifyChangedAttribute
    {
        readonly IProductRecommendation productRecommendation;
        readonly INotificationHandler notificationHandler;
        readonly string ioSystem;

        public NotifyChangedAttribute(string ioSystem, IProductRecommendation productRecommendation, INotificationHandler notificationHandler)
        {
            this.ioSystem = ioSystem;
            this.productRecommendation = productRecommendation;
            this.notificationHandler = notificationHandler;
        }

        /// <summary>
        /// Notify the user when oldScenario contains changed attributes after validation with newScenario within the target IO system. 
        /// </summary>
        /// <param name="oldScenario">The scenario before validation.</param>
        /// <param name="oldTemplate">The original scenario template (table entry) before validation.</param>
        /// <param name="newScenario">The scenario after valdation.</param>
        public void Notify(IAttributeBlock oldScenario, IAttributeBlock oldTemplate, IAttributeBlock newScenario)
        {
            var changedAttributes = oldScenario.Attributes
                .Where(oldAttribute => !oldAttribute.IsReadOnly)
                .Where(oldAttribute =>
                {
                    bool result = false;
                    IAttributeValue oldValue = oldAttribute.Value;
                    IAttribute newAttribute = newScenario.GetAttribute(oldAttribute.Name);
                    IAttribute templateAttribute = oldTemplate.GetAttribute(oldAttribute.Name);
                    // Only range-valued attributes are compared; other kinds never count as
                    // changed.
                    if (oldValue.Kind == AttributeValueKind.EnumerableRange)
                    {
                        IAttributeValue newValue = newAttribute.Value;
                        IAttributeValue templateValue = templateAttribute.Value;
                        // Only test for old value, because we want to issue a message only when choices were removed.
                        // We silently adjust choices to an existing value when new template contains new value added to the old template.
                        if (!Equals(((IValueSet)oldValue).Value, ((IValueSet)templateValue).Value) && !Equals(((IValueSet)oldValue).Value, ((IValueSet)newValue).Value))
                        {
                            result = true;
                        }
                    }
                    else if (oldValue.Kind == AttributeValueKind.AllowedRange)
                    {
                        IAttributeValue newValue = newAttribute.Value;
                        IAttributeValue templateValue = templateAttribute.Value;
                        // Only test for old value, because we want to issue a message only when existing value has to be replaced.
                        // We silently adjust a value when new template contains new lower range added to the old template.
                        if (!Equals(((IValueSet)oldValue).Value, ((IValueSet)templateValue).Value) && !Equals(((IValueSet)oldValue).Value, ((IValueSet)newValue).Value))
                        {
                            result = true;
                        }
                    }
                    return result;
                }).ToList();
            // Nothing is posted when no attribute changed.
            if (changedAttributes.Count > 0)
            {
                notificationHandler.Post("SignalSettingsNotAvailableInTargetSystem",
                    productRecommendation.GetSignalType(ioSystem, oldScenario.Category, null).LongName(),
                    oldScenario.DisplayName(null),
                    ValueStrings.GetString(ioSystem),
                    String.Join(", ", changedAttributes.Select(changedAttribute => PropertyNames.GetPropertyName(changedAttribute.DisplayName()))));
            }
        }

    }
}
