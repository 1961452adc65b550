/*
 * A single topology scan state, exposing its state value and reporting progress as a percentage.
 */
namespace Syritia.Fdt.Container.TopologyScan.States
{
	public interface IScanState
	{
		TopologyScanState TopologyScanStateValue { get; }

		void ReportProgress(short percentage);
	}
}
