/*
 * Serves as the base for property objects that show and edit a station's name, I/O system and
 * temperature range. Getters read straight from the station. Each setter first compares against
 * the current value and, only on a change, wraps the edit in a named DelegateObjectStoreCommand
 * run in the document's active command context. Subclasses supply the I/O systems they accept,
 * which Validate checks in debug builds.
 */
namespace Syritia.Construction
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using Syritia.Atom;
    using Syritia.Common;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.Planning;

    public abstract class StationDetails : DetailsObject
    {
        protected StationDetails(IEquipmentArea station, IStationPlannerProvider stationPlannerProvider, IConstructor constructor, IStationConstructorProvider stationConstructorProvider)
        {
            this.Station = station;
            this.StationPlannerProvider = stationPlannerProvider;
            this.Constructor = constructor;
            this.StationConstructorProvider = stationConstructorProvider;
        }

        public override Type InterfaceType => this.Station.InterfaceType;

        public override IDomainObject DomainObject => this.Station;

        [DisplayName("Name@Property")]
        [DisplayOption(Placeholder = "EnterStationName")]
        [Obfuscation(Exclude = true)]
        public string Name
        {
            // A station without a display name shows as an empty string rather than null.
            get => this.Station.Planning().DisplayName() ?? string.Empty;
            set
            {
                // Comparing through the getter means setting an unchanged name creates no command.
                if (this.Name != value)
                {
                    var command = new DelegateObjectStoreCommand("Project.RenameStation", () => this.Station.Planning().DisplayName(value));
                    command.Execute(this.Station.Document().ActiveCommandContext);
                }
            }
        }

        [DisplayName("IOSystem@Property")]
        [Obfuscation(Exclude = true)]
        public string IOSystem
        {
            get => this.Station.IOSystem();
            set
            {
                // The static Equals also handles a null current or new value.
                if (!Equals(this.Station.IOSystem(), value))
                {
                    // ChangeIOSystem runs inside the command, so the change is carried out within
                    // the document's command context.
                    var command = new DelegateObjectStoreCommand("Edit.UpdateIOSystem", () => this.Constructor.ChangeIOSystem(this.Station, value));
                    command.Execute(this.Station.Document().ActiveCommandContext);
                }
            }
        }

        [DisplayName("TemperatureRange@Property")]
        [Unit("°C")]
        [Obfuscation(Exclude = true)]
        public DoubleRange TemperatureRange
            {
            get => this.Station.TemperatureRange();
            set
                {
                if (value != this.TemperatureRange)
                    {
                    var command = new DelegateObjectStoreCommand("Edit.TemperatureRange", () =>
                        {
                        // The planner is fetched inside the command. The constructor update after
                        // the range is set lets the station's construction follow the new range.
                        var stationPlanner = this.StationPlannerProvider.GetStationPlanner(this.Station);
                        stationPlanner.TemperatureRange = value;
                            this.Constructor.Update(this.Station);
                        });

                    command.Execute(this.Station.Document().ActiveCommandContext);
                    }
                }
            }

        /// <summary>
        /// Lists the objects whose changes affect the values shown here.
        /// </summary>
        public override IEnumerable<IDomainObject> Dependencies
            {
            get
                {
                yield return this.Station;
                yield return this.Station.Planning();
                yield return this.Station.SignalTypeBar();
                }
            }

        protected Syritia.Atom.IEquipmentArea Station { get; }

        protected IStationPlannerProvider StationPlannerProvider { get; }

        protected IConstructor Constructor { get; }

        protected IStationConstructorProvider StationConstructorProvider { get; }

        protected abstract string[] SupportedIOSystems { get; }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method only take place in builds
        /// that define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        protected void Validate()
            {
            // IndexOf returns -1 when the station's I/O system is not in the supported list.
            if (Array.IndexOf(this.SupportedIOSystems, this.Station.IOSystem()) < 0)
                {
                throw new ToolException($"Not supported I/O system: expected {string.Join(", ", this.SupportedIOSystems)}, actual {this.Station.IOSystem()}");
                }
            }
        }
    }
