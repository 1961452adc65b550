/*
 * Lists 61 device classifications with no explicit values or aliases, so each member's value is
 * its position, counted from 0. Enum.Parse and ToString use the member names exactly as written.
 * Case-sensitive text must therefore match spellings such as nc_rc or hmi.
 */
namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Device classification
    /// </summary>
    public enum ClassificationId
    {
        /// <summary>
        /// Value 0, which is also default(ClassificationId), so a field that was never set reads as
        /// flow.
        /// </summary>
        flow,
        level,
        pressure,
        temperature,
        valve,
        positioner,
        actuator,
        nc_rc,
        encoder,
        speedDrive,
        hmi,
        analogInput,
        analogOutput,
        digitalInput,
        digitalOutput,
        electrochemicalAnalyser,
        dtmSpecific,
        universal,
        analyser,
        remoteIO,
        analogCombinedIO,
        digitalCombinedIO,
        recorder,
        controller,
        angle,
        limitSwitch,
        converter,
        motor,
        switchboard,
        circuitBreaker,
        powerMonitoring,
        distributionPanel,
        contactor,
        protectionStarter,
        softStarter,
        drive,
        axisControl,
        motorControlCenter,
        controlValve,
        electrical,
        density,
        quality,
        speedOrRotaryFrequency,
        radiation,
        weightMass,
        distanceOrPositionPresence,
        pushButton,
        joystick,
        keypad,
        pilotLight,
        stackLight,
        display,
        combinedButtonsAndLights,
        operatorStation,
        generalInput,
        generalOutput,
        combinedInputOutput,
        relay,
        timer,
        scanner,
        /// <summary>
        /// Value 60. Adding a member anywhere before it shifts this value and every value stored as
        /// a number.
        /// </summary>
        programmableController
    }
}
