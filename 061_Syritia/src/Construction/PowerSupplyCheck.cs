namespace Syritia.Construction
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Threading.Tasks;

	using YFormat = Syritia.ObjectStore.DomainObjectExtensions;

	using Syritia.Atom;
	using Syritia.Planning;
	using Syritia.Recommendation;

	/// <summary> Вспомогательный класс для расчёта электрических сетей.
	/// </summary>
	public abstract class PowerSupplyCheck
	{
		/// <summary> Сопротивление, передаваемое калькулятору электрической цепи.
		/// </summary>
		private const double Ri = 0.05;

		/// <summary> Инициализирует класс.
		/// </summary>
		/// <param name="station"> Станция с оборудованием. </param>
		/// <param name="stationPlanner"> Планировщик станции. </param>
		/// <param name="constructor"> Конструктор для создания объектов домена. </param>
		/// <param name="productRecommendation"> Продуктовая рекомендация. </param>
		/// <param name="notificationHandler"> Обработчик уведомлений. </param>
		protected PowerSupplyCheck(
			IEquipmentArea station,
			IStationPlanner stationPlanner,
			IConstructor constructor,
			IProductRecommendation productRecommendation,
			Syritia.Common.INotificationHandler notificationHandler)
		{
			StationPlanner = stationPlanner;
			ProductRecommendation = productRecommendation;
			NotificationHandler = notificationHandler;
			Constructor = constructor;
			Station = station;
		}

		/// <summary> Продуктовая рекомендация.
		/// </summary>
		protected IProductRecommendation ProductRecommendation { get; }

		/// <summary> Конструктор для создания объектов домена.
		/// </summary>
		protected IConstructor Constructor { get; }

		/// <summary> Планировщик станции.
		/// </summary>
		protected IStationPlanner StationPlanner { get; }

		/// <summary> Станция с оборудованием.
		/// </summary>
		protected IEquipmentArea Station { get; }

		/// <summary> Обработчик уведомлений.
		/// </summary>
		protected Syritia.Common.INotificationHandler NotificationHandler { get; }

		/// <summary> Производит расчёт заданных электрических сетей.
		/// </summary>
		protected void Calculate(IList<IElectricalNetwork> networks)
		{
			// One calculator is created per segment of every network, all with the same resistance
			// Ri. A network without segments adds nothing, and an empty networks list yields no
			// calculators and only tracing.
			var calculators =
			(
				from network in networks
				from segment in network.Segments
				select Constructor.CreateElectricalCircuitCalculator(segment, Ri)
			)
			.ToList();
			// Every calculator is started in parallel before any result is collected, so segments
			// compute concurrently; results are then collected sequentially in the original
			// network/segment order. The ordering is kept because calculators is a list built
			// before the parallel step.
			Parallel.ForEach(calculators, (calculator) => calculator.BeginCalculate());
			calculators.ForEach((item) => item.EndCalculate());
			// Tracing runs only after every EndCalculate has returned, so the logged balances show
			// finished results. The call is removed entirely unless the TRACE symbol is defined.
			this.TraceNetworks(networks);
		}

		/// <summary> Возвращает материал с заданным номером, либо повторно использует имеющийся.
		/// </summary>
		/// <param name="materialNumber"> Номер запрашиваемого материала. </param>
		/// <param name="recycled"> <c>True</c>, если материал был повторно использован. </param>
		protected IMaterial CreatePowerInDevice(string materialNumber, out bool recycled)
			 => CreatePowerInDevice(ProductRecommendation.GetMaterial(materialNumber), out recycled);

		/// <summary> Возвращает материал для заданного шаблона, либо повторно использует имеющийся.
		/// </summary>
		/// <param name="template"> Шаблон запрашиваемого материала. </param>
		/// <param name="recycled"> <c>True</c>, если материал был повторно использован. </param>
		protected IMaterial CreatePowerInDevice(IMaterial template, out bool recycled)
		{
			// Пытаемся повторно использовать материал по шаблону, иначе создаём новый экземпляр.
			IMaterial material;
			// A material from the station's recycler is reused in preference to building a new
			// exemplar from the template. The out flag tells the caller which path was taken.
			if (!Station.Recycler.TryGet(template, out material))
			{
				material = Constructor.CreateExemplar(template);
				recycled = false;
			}
			else
				recycled = true;
			return material;
		}

		/// <summary>
		/// Because of the Conditional attribute, callers compile this call away in builds without
		/// TRACE, so it must not carry side effects the program relies on.
		/// </summary>
		[Conditional("TRACE")]
		void TraceNetworks(IList<IElectricalNetwork> networks)
		{
			networks.ForEach((network) => TraceNetwork(network));
		}

		[Conditional("TRACE")]
		void TraceNetwork(IElectricalNetwork network)
		{
			// Null networks in the list are skipped silently, and no text is built when info
			// tracing is off, sparing the formatting cost.
			if (Tracing.ShouldTraceInfo && network != null)
			{
				var sb = new StringBuilder();
				sb.AppendLine("Balance of " + network);
				TraceNetwork(sb, network);
				Tracing.TraceInfo(sb.ToString());
			}
		}

		[Conditional("TRACE")]
		void TraceNetwork(StringBuilder sb, IElectricalNetwork network)
		{
			foreach (var item in network.Segments)
			{
				// The segment is labelled by the supply of its network and its own number.
				// Currents use G3, so 12.3456 A prints as 12.3.
				sb.AppendFormat(CultureInfo.CurrentCulture, "Segment {0}.{1}, feed-in = {2:G3} A, consumption = {3:G3} A, utilization = {4} %",
					item.Network.Supply, item.Number, item.CurrentSupply, item.TotalCurrentConsumption, item.Utilization);
				sb.AppendLine();
				TraceSegment(sb, item);
			}
		}

		[Conditional("TRACE")]
		static void TraceSegment(StringBuilder sb, ElectricalSegment segment)
		{
			// The counter numbers every unit line within one segment starting at 1, including
			// lines for unknown unit types. It is right-aligned to two characters in the output.
			int counter = 1;
			foreach (var item in segment.Units)
			{
				var consumer = item as IElectricalConsumer;
				if (consumer != null)
				{
					// Consumers on independent circuitry print only their total consumption.
					// Others print their own consumption plus each load current when load currents
					// exist.
					if (consumer.Network.Circuitry == NetworkCircuitry.Independent)
					{
						sb.AppendFormat(CultureInfo.CurrentCulture, "  [{6,2}.{8}] {7}:\t Iin = {0} {1},\t Uin  = {2} {3},\t I = {4} {5}",
							consumer.InputCurrent.Round(3), YFormat.Unit(consumer, nameof(consumer.InputCurrent)),
							consumer.InputVoltage.Round(3), YFormat.Unit(consumer, nameof(consumer.InputVoltage)),
							consumer.TotalCurrentConsumption().Round(3), YFormat.Unit(consumer, nameof(consumer.CurrentConsumption)),
							counter, consumer.RootDevice(), consumer.SegmentNumber());
					}
					else if (consumer.LoadCurrent != null)
					{
						// Here the format has eleven arguments. Index 10 is the segment number, 8
						// is the consumer's own consumption and 9 is the load currents joined with
						// " + ".
						sb.AppendFormat(CultureInfo.CurrentCulture, "  [{6,2}.{10}] {7}:\t Iin = {0} {1},\t Uin  = {2} {3},\t I = {4} {5} ({8} + {9})",
							consumer.InputCurrent.Round(3), YFormat.Unit(consumer, nameof(consumer.InputCurrent)),
							consumer.InputVoltage.Round(3), YFormat.Unit(consumer, nameof(consumer.InputVoltage)),
							consumer.TotalCurrentConsumption().Round(3), YFormat.Unit(consumer, nameof(consumer.LoadCurrent)),
							counter, consumer.RootDevice(),
							consumer.CurrentConsumption,
							String.Join(" + ", consumer.LoadCurrent.Select((v) => v.Round(3).ToString(CultureInfo.CurrentCulture))),
							consumer.SegmentNumber());
					}
					else
					{
						sb.AppendFormat(CultureInfo.CurrentCulture, "  [{6,2}.{8}] {7}:\t Iin = {0} {1},\t Uin  = {2} {3},\t I = {4} {5}",
							consumer.InputCurrent.Round(3), YFormat.Unit(consumer, nameof(consumer.InputCurrent)),
							consumer.InputVoltage.Round(3), YFormat.Unit(consumer, nameof(consumer.InputVoltage)),
							consumer.TotalCurrentConsumption().Round(3), YFormat.Unit(consumer, nameof(consumer.LoadCurrent)),
							counter, consumer.RootDevice(), consumer.SegmentNumber());
					}
				}
				else
				{
					var supply = item as IElectricalSupply;
					if (supply != null)
						sb.AppendFormat(CultureInfo.CurrentCulture, "  [{6,2}.{8}] {7}:\t I = {0} {1},\t Iout = {2} {3},\t Uout = {4} {5}",
							supply.CurrentSupply.Round(3), YFormat.Unit(supply, nameof(supply.CurrentSupply)),
							supply.OutputCurrent.Round(3), YFormat.Unit(supply, nameof(supply.OutputCurrent)),
							supply.OutputVoltage.Round(3), YFormat.Unit(supply, nameof(supply.OutputVoltage)),
							counter, supply.RootDevice(), supply.SegmentNumber());
					else
						sb.AppendFormat(CultureInfo.CurrentCulture, "Unknown electric unit type '{0}'.", item.InterfaceType);
				}
				sb.AppendLine();
				counter++;
			}
		}
	}
}
