/*
 * Wraps a Dashboard drawing component, built from SkiaSharp screen and image factories, as a
 * Xamarin.Forms view whose gauges, warning indicators and buttons are driven by bindable
 * properties. When the binding system stores a new value for a data property, a static change
 * callback copies that value onto the matching Dashboard member and then invalidates the surface.
 * Button clicks flow the other way. The Dashboard raises parameterless events, and the handlers
 * wired in the constructor read the matching ICommand property at click time and execute it with
 * the dashboard's current pressed state. Command properties have no change callback, so rebinding
 * a command only affects later clicks and never triggers a redraw.
 */
using System.ComponentModel;
using System.Windows.Input;
using Solribex.Drawing.Application;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation.XF;
using Xamarin.Forms;
using Xamarin.Forms.Internals;


namespace Solribex.Presentation.View.Components.XamarinForms;

/// <summary>
/// Every public property is a CLR wrapper over a static BindableProperty field declared further
/// down. The wrapper reads and writes the bindable store inherited through XamarinComponent, while
/// all state that is drawn lives in the private Dashboard and is reached only through the change
/// callbacks.
/// </summary>
public class DashboardUI : XamarinComponent
{
    /// <summary>
    /// Assigned once in the constructor and readonly afterwards. Every change callback, every click
    /// handler and BareComponent therefore work on this single instance.
    /// </summary>
    private readonly Dashboard dashboard;

    /// <summary>
    /// The dashboard is created first so that the nine event subscriptions below have an object to
    /// attach to.
    /// </summary>
    public DashboardUI() : base(false)
    {
        // The Skia single-precision screen factory and the Skia image factory are passed to
        // Dashboard. How they are used for rendering is decided inside Dashboard.
        dashboard = new Dashboard(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory());

        // Sets the view's own Xamarin.Forms background, separately from anything the dashboard
        // draws.
        BackgroundColor = Color.Black;

        // There is one event per command property, nine in all. Each handler only reads dashboard
        // state and executes a command. Because the dashboard is private to this view, subscribing
        // once here covers the view's whole lifetime.
        dashboard.LeftSignButtonClicked += Dashboard_LeftSignButtonClicked;
        dashboard.LeftDifferentialButtonClicked += Dashboard_LeftDifferentialButtonClicked;
        dashboard.LowBeamButtonClicked += Dashboard_LowBeamButtonClicked;
        dashboard.HighBeamButtonClicked += Dashboard_HighBeamButtonClicked;
        // The three beam buttons (low, high, fog) each get their own event and handler, so their
        // commands can be bound independently.
        dashboard.FogBeamButtonClicked += Dashboard_FogBeamButtonClicked;
        dashboard.HazardLightButtonClicked += Dashboard_HazardLightButtonClicked;
        dashboard.EmergencyLightButtonClicked += Dashboard_EmergencyLightButtonClicked;
        // The right-side differential and sign events mirror the left-side ones subscribed at the
        // top of this list.
        dashboard.RightDifferentialButtonClicked += Dashboard_RightDifferentialButtonClicked;
        dashboard.RightSignButtonClicked += Dashboard_RightSignButtonClicked;
    }

    /// <summary>
    /// The getter casts the stored object. Commands default to null, so an unbound view returns
    /// null and the matching click handler does nothing.
    /// </summary>
    public ICommand LeftSignCommand
    {
        get => (ICommand)GetValue(LeftSignCommandProperty);
        // XAML bindings call SetValue directly and skip this setter. The equality guard and the
        // explicit OnPropertyChanged therefore only come into play for assignments made from code.
        set
        {
            // The static object.Equals compares command objects by reference unless the command
            // overrides Equals. Assigning the same instance again returns early.
            if (Equals(LeftSignCommand, value))
                return;

            SetValue(LeftSignCommandProperty, value);
            // Using nameof keeps the notified name in step with the property if the property is
            // ever renamed.
            OnPropertyChanged(nameof(LeftSignCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_LeftDifferentialButtonClicked, with the dashboard's
    /// IsLeftDifferentialButtonPressed value as its parameter.
    /// </summary>
    public ICommand LeftDifferentialCommand
    {
        get => (ICommand)GetValue(LeftDifferentialCommandProperty);
        set
        {
            if (Equals(LeftDifferentialCommand, value))
                return;

            SetValue(LeftDifferentialCommandProperty, value);
            OnPropertyChanged(nameof(LeftDifferentialCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_LowBeamButtonClicked, with dashboard.IsLowBeamButtonPressed as its
    /// parameter.
    /// </summary>
    public ICommand LowBeamCommand
    {
        get => (ICommand)GetValue(LowBeamCommandProperty);
        set
        {
            if (Equals(LowBeamCommand, value))
                return;

            SetValue(LowBeamCommandProperty, value);
            OnPropertyChanged(nameof(LowBeamCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_HighBeamButtonClicked, with dashboard.IsHighBeamButtonPressed as its
    /// parameter.
    /// </summary>
    public ICommand HighBeamCommand
    {
        get => (ICommand)GetValue(HighBeamCommandProperty);
        set
        {
            if (Equals(HighBeamCommand, value))
                return;

            SetValue(HighBeamCommandProperty, value);
            OnPropertyChanged(nameof(HighBeamCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_FogBeamButtonClicked, with dashboard.IsFogBeamButtonPressed as its
    /// parameter.
    /// </summary>
    public ICommand FogBeamCommand
    {
        get => (ICommand)GetValue(FogBeamCommandProperty);
        set
        {
            if (Equals(FogBeamCommand, value))
                return;

            SetValue(FogBeamCommandProperty, value);
            OnPropertyChanged(nameof(FogBeamCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_HazardLightButtonClicked, with dashboard.IsHazardLightButtonPressed as
    /// its parameter.
    /// </summary>
    public ICommand HazardLightCommand
    {
        get => (ICommand)GetValue(HazardLightCommandProperty);
        set
        {
            if (Equals(HazardLightCommand, value))
                return;

            SetValue(HazardLightCommandProperty, value);
            OnPropertyChanged(nameof(HazardLightCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_EmergencyLightButtonClicked, with
    /// dashboard.IsEmergencyLightButtonPressed as its parameter.
    /// </summary>
    public ICommand EmergencyLightCommand
    {
        get => (ICommand)GetValue(EmergencyLightCommandProperty);
        set
        {
            if (Equals(EmergencyLightCommand, value))
                return;

            SetValue(EmergencyLightCommandProperty, value);
            OnPropertyChanged(nameof(EmergencyLightCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_RightDifferentialButtonClicked, with
    /// dashboard.IsRightDifferentialButtonPressed as its parameter.
    /// </summary>
    public ICommand RightDifferentialCommand
    {
        get => (ICommand)GetValue(RightDifferentialCommandProperty);
        set
        {
            if (Equals(RightDifferentialCommand, value))
                return;

            SetValue(RightDifferentialCommandProperty, value);
            OnPropertyChanged(nameof(RightDifferentialCommand));
        }
    }

    /// <summary>
    /// Executed by Dashboard_RightSignButtonClicked, with dashboard.IsRightSignButtonPressed as its
    /// parameter.
    /// </summary>
    public ICommand RightSignCommand
    {
        get => (ICommand)GetValue(RightSignCommandProperty);
        set
        {
            if (Equals(RightSignCommand, value))
                return;

            SetValue(RightSignCommandProperty, value);
            OnPropertyChanged(nameof(RightSignCommand));
        }
    }

    /// <summary>
    /// The getter unboxes to int. RunningHoursProperty is registered with typeof(int), which
    /// constrains what the bindable store can hold under this key.
    /// </summary>
    public int RunningHours
    {
        get => (int)GetValue(RunningHoursProperty);
        set
        {
            // The comparison is by int value. Setting 5 when 5 is already stored skips SetValue,
            // so RunningHoursChanged does not run and the surface is not invalidated.
            if (RunningHours == value)
                return;

            SetValue(RunningHoursProperty, value);
            OnPropertyChanged(nameof(RunningHours));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsOperatorOnSeat by IsOperatorOnSeatChanged. Its default is false, so
    /// the dashboard first hears of it when a true value is stored.
    /// </summary>
    public bool IsOperatorOnSeat
    {
        get => (bool)GetValue(IsOperatorOnSeatProperty);
        set
        {
            if (IsOperatorOnSeat == value)
                return;

            SetValue(IsOperatorOnSeatProperty, value);
            OnPropertyChanged(nameof(IsOperatorOnSeat));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsDoorOpen by IsDoorOpenChanged, which also invalidates the surface.
    /// </summary>
    public bool IsDoorOpen
    {
        get => (bool)GetValue(IsDoorOpenProperty);
        set
        {
            if (IsDoorOpen == value)
                return;

            SetValue(IsDoorOpenProperty, value);
            OnPropertyChanged(nameof(IsDoorOpen));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsEmergencyBrakeActivated by IsEmergencyBrakeActivatedChanged.
    /// </summary>
    public bool IsEmergencyBrakeActivated
    {
        get => (bool)GetValue(IsEmergencyBrakeActivatedProperty);
        set
        {
            if (IsEmergencyBrakeActivated == value)
                return;

            SetValue(IsEmergencyBrakeActivatedProperty, value);
            OnPropertyChanged(nameof(IsEmergencyBrakeActivated));
        }
    }

    /// <summary>
    /// The left and right suspension flags are separate properties with separate callbacks.
    /// Changing one never touches the other.
    /// </summary>
    public bool IsLeftSuspensionAtMaximumPressure
    {
        get => (bool)GetValue(IsLeftSuspensionAtMaximumPressureProperty);
        set
        {
            if (IsLeftSuspensionAtMaximumPressure == value)
                return;

            SetValue(IsLeftSuspensionAtMaximumPressureProperty, value);
            OnPropertyChanged(nameof(IsLeftSuspensionAtMaximumPressure));
        }
    }

    public bool IsRightSuspensionAtMaximumPressure
    {
        get => (bool)GetValue(IsRightSuspensionAtMaximumPressureProperty);
        set
        {
            if (IsRightSuspensionAtMaximumPressure == value)
                return;

            SetValue(IsRightSuspensionAtMaximumPressureProperty, value);
            OnPropertyChanged(nameof(IsRightSuspensionAtMaximumPressure));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsAirConditionerOn. Like every bool warning flag here, it is
    /// registered as OneWay.
    /// </summary>
    public bool IsAirConditionerOn
    {
        get => (bool)GetValue(IsAirConditionerOnProperty);
        set
        {
            if (IsAirConditionerOn == value)
                return;

            SetValue(IsAirConditionerOnProperty, value);
            OnPropertyChanged(nameof(IsAirConditionerOn));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsBatteryTooLow. The threshold behind "too low" is evaluated by
    /// whatever sets the binding source, not here.
    /// </summary>
    public bool IsBatteryTooLow
    {
        get => (bool)GetValue(IsBatteryTooLowProperty);
        set
        {
            if (IsBatteryTooLow == value)
                return;

            SetValue(IsBatteryTooLowProperty, value);
            OnPropertyChanged(nameof(IsBatteryTooLow));
        }
    }

    /// <summary>
    /// The four oil and transmission flags below are independent booleans. This view does not
    /// derive one from another.
    /// </summary>
    public bool IsOilPressureTooHigh
    {
        get => (bool)GetValue(IsOilPressureTooHighProperty);
        set
        {
            if (IsOilPressureTooHigh == value)
                return;

            SetValue(IsOilPressureTooHighProperty, value);
            OnPropertyChanged(nameof(IsOilPressureTooHigh));
        }
    }

    public bool IsOilTemperatureTooHigh
    {
        get => (bool)GetValue(IsOilTemperatureTooHighProperty);
        set
        {
            if (IsOilTemperatureTooHigh == value)
                return;

            SetValue(IsOilTemperatureTooHighProperty, value);
            OnPropertyChanged(nameof(IsOilTemperatureTooHigh));
        }
    }

    public bool IsTransmissionTemperatureTooHigh
    {
        get => (bool)GetValue(IsTransmissionTemperatureTooHighProperty);
        set
        {
            if (IsTransmissionTemperatureTooHigh == value)
                return;

            SetValue(IsTransmissionTemperatureTooHighProperty, value);
            OnPropertyChanged(nameof(IsTransmissionTemperatureTooHigh));
        }
    }

    public bool IsTransmissionPressureTooHigh
    {
        get => (bool)GetValue(IsTransmissionPressureTooHighProperty);
        set
        {
            if (IsTransmissionPressureTooHigh == value)
                return;

            SetValue(IsTransmissionPressureTooHighProperty, value);
            OnPropertyChanged(nameof(IsTransmissionPressureTooHigh));
        }
    }

    /// <summary>
    /// IsNeutral and IsReverse are separate flags with no exclusivity check here. Both can be true
    /// at once, and both are forwarded as given.
    /// </summary>
    public bool IsNeutral
    {
        get => (bool)GetValue(IsNeutralProperty);
        set
        {
            if (IsNeutral == value)
                return;

            SetValue(IsNeutralProperty, value);
            OnPropertyChanged(nameof(IsNeutral));
        }
    }

    public bool IsReverse
    {
        get => (bool)GetValue(IsReverseProperty);
        set
        {
            if (IsReverse == value)
                return;

            SetValue(IsReverseProperty, value);
            OnPropertyChanged(nameof(IsReverse));
        }
    }

    /// <summary>
    /// Its default is 30 (see MaxRpmProperty). Rpm is passed on unclamped, so how Rpm relates to
    /// MaxRpm is left entirely to Dashboard.
    /// </summary>
    public int MaxRpm
    {
        get => (int)GetValue(MaxRpmProperty);
        set
        {
            if (MaxRpm == value)
                return;

            SetValue(MaxRpmProperty, value);
            OnPropertyChanged(nameof(MaxRpm));
        }
    }

    /// <summary>
    /// Its default is 80 (see MaxSpeedProperty). Speed is forwarded independently of it.
    /// </summary>
    public int MaxSpeed
    {
        get => (int)GetValue(MaxSpeedProperty);
        set
        {
            if (MaxSpeed == value)
                return;

            SetValue(MaxSpeedProperty, value);
            OnPropertyChanged(nameof(MaxSpeed));
        }
    }

    /// <summary>
    /// There is no range check in this view. Negative values, or values above MaxRpm, are stored
    /// and forwarded exactly as given.
    /// </summary>
    public int Rpm
    {
        get => (int)GetValue(RpmProperty);
        set
        {
            if (Rpm == value)
                return;

            SetValue(RpmProperty, value);
            OnPropertyChanged(nameof(Rpm));
        }
    }

    /// <summary>
    /// Like Rpm, any int is accepted. The only filter is the equality check against the current
    /// value.
    /// </summary>
    public int Speed
    {
        get => (int)GetValue(SpeedProperty);
        set
        {
            if (Speed == value)
                return;

            SetValue(SpeedProperty, value);
            OnPropertyChanged(nameof(Speed));
        }
    }

    /// <summary>
    /// Its default is 31 (see GraduationsAmountProperty). The value goes to
    /// dashboard.GraduationsAmount unchanged.
    /// </summary>
    public int GraduationsAmount
    {
        get => (int)GetValue(GraduationsAmountProperty);
        set
        {
            if (GraduationsAmount == value)
                return;

            SetValue(GraduationsAmountProperty, value);
            OnPropertyChanged(nameof(GraduationsAmount));
        }
    }

    /// <summary>
    /// Its default is 100. FuelLevel and FuelLowLevelThreshold are forwarded separately, so all
    /// three reach Dashboard as independent updates.
    /// </summary>
    public int FuelMaxLevel
    {
        get => (int)GetValue(FuelMaxLevelProperty);
        set
        {
            if (FuelMaxLevel == value)
                return;

            SetValue(FuelMaxLevelProperty, value);
            OnPropertyChanged(nameof(FuelMaxLevel));
        }
    }

    /// <summary>
    /// With the defaults 100 and 20, a FuelLevel of 15 is simply forwarded as 15. Whether it counts
    /// as low is decided inside Dashboard.
    /// </summary>
    public int FuelLevel
    {
        get => (int)GetValue(FuelLevelProperty);
        set
        {
            if (FuelLevel == value)
                return;

            SetValue(FuelLevelProperty, value);
            OnPropertyChanged(nameof(FuelLevel));
        }
    }

    /// <summary>
    /// Its default is 20 (see FuelLowLevelThresholdProperty). No check ensures it stays below
    /// FuelMaxLevel.
    /// </summary>
    public int FuelLowLevelThreshold
    {
        get => (int)GetValue(FuelLowLevelThresholdProperty);
        set
        {
            if (FuelLowLevelThreshold == value)
                return;

            SetValue(FuelLowLevelThresholdProperty, value);
            OnPropertyChanged(nameof(FuelLowLevelThreshold));
        }
    }

    /// <summary>
    /// Its default is 100. Temperature and HighTemperatureThreshold are not validated against it.
    /// </summary>
    public int MaxTemperature
    {
        get => (int)GetValue(MaxTemperatureProperty);
        set
        {
            if (MaxTemperature == value)
                return;

            SetValue(MaxTemperatureProperty, value);
            OnPropertyChanged(nameof(MaxTemperature));
        }
    }

    /// <summary>
    /// Its default is 0. The value is forwarded to dashboard.Temperature on each change.
    /// </summary>
    public int Temperature
    {
        get => (int)GetValue(TemperatureProperty);
        set
        {
            if (Temperature == value)
                return;

            SetValue(TemperatureProperty, value);
            OnPropertyChanged(nameof(Temperature));
        }
    }

    /// <summary>
    /// Its default is 80. With MaxTemperature 100, a Temperature of 85 is forwarded as 85, and any
    /// threshold comparison happens in Dashboard.
    /// </summary>
    public int HighTemperatureThreshold
    {
        get => (int)GetValue(HighTemperatureThresholdProperty);
        set
        {
            if (HighTemperatureThreshold == value)
                return;

            SetValue(HighTemperatureThresholdProperty, value);
            OnPropertyChanged(nameof(HighTemperatureThreshold));
        }
    }

    /// <summary>
    /// Each of the nine dashboard buttons has a LightOn and a Pressed property. Both flow only from
    /// the binding into the dashboard, via their change callbacks.
    /// </summary>
    public bool IsLeftSignButtonLightOn
    {
        get => (bool)GetValue(IsLeftSignButtonLightOnProperty);
        set
        {
            if (IsLeftSignButtonLightOn == value)
                return;

            SetValue(IsLeftSignButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsLeftSignButtonLightOn));
        }
    }

    /// <summary>
    /// The LeftSign click handler reads dashboard.IsLeftSignButtonPressed as the command parameter.
    /// The last value forwarded from here is what LeftSignCommand receives, unless Dashboard
    /// changes that member itself.
    /// </summary>
    public bool IsLeftSignButtonPressed
    {
        get => (bool)GetValue(IsLeftSignButtonPressedProperty);
        set
        {
            if (IsLeftSignButtonPressed == value)
                return;

            SetValue(IsLeftSignButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsLeftSignButtonPressed));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsLeftDifferentialButtonLightOn. It is independent of the pressed
    /// state below.
    /// </summary>
    public bool IsLeftDifferentialButtonLightOn
    {
        get => (bool)GetValue(IsLeftDifferentialButtonLightOnProperty);
        set
        {
            if (IsLeftDifferentialButtonLightOn == value)
                return;

            SetValue(IsLeftDifferentialButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsLeftDifferentialButtonLightOn));
        }
    }

    /// <summary>
    /// Its value, once forwarded, is what LeftDifferentialCommand receives on the next click.
    /// </summary>
    public bool IsLeftDifferentialButtonPressed
    {
        get => (bool)GetValue(IsLeftDifferentialButtonPressedProperty);
        set
        {
            if (IsLeftDifferentialButtonPressed == value)
                return;

            SetValue(IsLeftDifferentialButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsLeftDifferentialButtonPressed));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsLowBeamButtonLightOn by IsLowBeamButtonLightOnChanged.
    /// </summary>
    public bool IsLowBeamButtonLightOn
    {
        get => (bool)GetValue(IsLowBeamButtonLightOnProperty);
        set
        {
            if (IsLowBeamButtonLightOn == value)
                return;

            SetValue(IsLowBeamButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsLowBeamButtonLightOn));
        }
    }

    /// <summary>
    /// Becomes the LowBeamCommand parameter through dashboard.IsLowBeamButtonPressed.
    /// </summary>
    public bool IsLowBeamButtonPressed
    {
        get => (bool)GetValue(IsLowBeamButtonPressedProperty);
        set
        {
            if (IsLowBeamButtonPressed == value)
                return;

            SetValue(IsLowBeamButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsLowBeamButtonPressed));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsHighBeamButtonLightOn. The low and high beam lights are not coupled
    /// here.
    /// </summary>
    public bool IsHighBeamButtonLightOn
    {
        get => (bool)GetValue(IsHighBeamButtonLightOnProperty);
        set
        {
            if (IsHighBeamButtonLightOn == value)
                return;

            SetValue(IsHighBeamButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsHighBeamButtonLightOn));
        }
    }

    /// <summary>
    /// Becomes the HighBeamCommand parameter through dashboard.IsHighBeamButtonPressed.
    /// </summary>
    public bool IsHighBeamButtonPressed
    {
        get => (bool)GetValue(IsHighBeamButtonPressedProperty);
        set
        {
            if (IsHighBeamButtonPressed == value)
                return;

            SetValue(IsHighBeamButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsHighBeamButtonPressed));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsFogBeamButtonLightOn by IsFogBeamButtonLightOnChanged.
    /// </summary>
    public bool IsFogBeamButtonLightOn
    {
        get => (bool)GetValue(IsFogBeamButtonLightOnProperty);
        set
        {
            if (IsFogBeamButtonLightOn == value)
                return;

            SetValue(IsFogBeamButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsFogBeamButtonLightOn));
        }
    }

    /// <summary>
    /// Becomes the FogBeamCommand parameter through dashboard.IsFogBeamButtonPressed.
    /// </summary>
    public bool IsFogBeamButtonPressed
    {
        get => (bool)GetValue(IsFogBeamButtonPressedProperty);
        set
        {
            if (IsFogBeamButtonPressed == value)
                return;

            SetValue(IsFogBeamButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsFogBeamButtonPressed));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsHazardLightButtonLightOn by IsHazardLightButtonLightOnChanged.
    /// </summary>
    public bool IsHazardLightButtonLightOn
    {
        get => (bool)GetValue(IsHazardLightButtonLightOnProperty);
        set
        {
            if (IsHazardLightButtonLightOn == value)
                return;

            SetValue(IsHazardLightButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsHazardLightButtonLightOn));
        }
    }

    /// <summary>
    /// Becomes the HazardLightCommand parameter through dashboard.IsHazardLightButtonPressed.
    /// </summary>
    public bool IsHazardLightButtonPressed
    {
        get => (bool)GetValue(IsHazardLightButtonPressedProperty);
        set
        {
            if (IsHazardLightButtonPressed == value)
                return;

            SetValue(IsHazardLightButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsHazardLightButtonPressed));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsEmergencyLightButtonLightOn by
    /// IsEmergencyLightButtonLightOnChanged.
    /// </summary>
    public bool IsEmergencyLightButtonLightOn
    {
        get => (bool)GetValue(IsEmergencyLightButtonLightOnProperty);
        set
        {
            if (IsEmergencyLightButtonLightOn == value)
                return;

            SetValue(IsEmergencyLightButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsEmergencyLightButtonLightOn));
        }
    }

    /// <summary>
    /// Becomes the EmergencyLightCommand parameter through dashboard.IsEmergencyLightButtonPressed.
    /// </summary>
    public bool IsEmergencyLightButtonPressed
    {
        get => (bool)GetValue(IsEmergencyLightButtonPressedProperty);
        set
        {
            if (IsEmergencyLightButtonPressed == value)
                return;

            SetValue(IsEmergencyLightButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsEmergencyLightButtonPressed));
        }
    }

    /// <summary>
    /// The light half of the right differential button's pair. Its bindable field, callback and
    /// dashboard member all carry this same name.
    /// </summary>
    public bool IsRightDifferentialLightButtonLightOn
    {
        get => (bool)GetValue(IsRightDifferentialLightButtonLightOnProperty);
        set
        {
            if (IsRightDifferentialLightButtonLightOn == value)
                return;

            SetValue(IsRightDifferentialLightButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsRightDifferentialLightButtonLightOn));
        }
    }

    /// <summary>
    /// Becomes the RightDifferentialCommand parameter through
    /// dashboard.IsRightDifferentialButtonPressed.
    /// </summary>
    public bool IsRightDifferentialButtonPressed
    {
        get => (bool)GetValue(IsRightDifferentialButtonPressedProperty);
        set
        {
            if (IsRightDifferentialButtonPressed == value)
                return;

            SetValue(IsRightDifferentialButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsRightDifferentialButtonPressed));
        }
    }

    /// <summary>
    /// Forwarded to dashboard.IsRightSignButtonLightOn by IsRightSignButtonLightOnChanged.
    /// </summary>
    public bool IsRightSignButtonLightOn
    {
        get => (bool)GetValue(IsRightSignButtonLightOnProperty);
        set
        {
            if (IsRightSignButtonLightOn == value)
                return;

            SetValue(IsRightSignButtonLightOnProperty, value);
            OnPropertyChanged(nameof(IsRightSignButtonLightOn));
        }
    }

    /// <summary>
    /// Becomes the RightSignCommand parameter through dashboard.IsRightSignButtonPressed.
    /// </summary>
    public bool IsRightSignButtonPressed
    {
        get => (bool)GetValue(IsRightSignButtonPressedProperty);
        set
        {
            if (IsRightSignButtonPressed == value)
                return;

            SetValue(IsRightSignButtonPressedProperty, value);
            OnPropertyChanged(nameof(IsRightSignButtonPressed));
        }
    }

    /// <summary>
    /// Overrides the base member to return the same Dashboard instance that the callbacks update
    /// and whose events are handled below.
    /// </summary>
    protected override Solribex.Drawing.Presentation.Component BareComponent
    {
        get => dashboard;
    }

    #region Commands

    /// <summary>
    /// Command fields are registered with a null default, OneWay mode and no change callback. A new
    /// command is therefore only picked up at the next click and is never pushed into the
    /// dashboard.
    /// </summary>
    public static readonly BindableProperty LeftSignCommandProperty = BindableProperty.Create(nameof(LeftSignCommand),
        typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    /// <summary>
    /// Same registration as LeftSignCommandProperty. Only the name differs.
    /// </summary>
    public static readonly BindableProperty LeftDifferentialCommandProperty = BindableProperty.Create(
        nameof(LeftDifferentialCommand), typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    public static readonly BindableProperty LowBeamCommandProperty = BindableProperty.Create(nameof(LowBeamCommand),
        typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    public static readonly BindableProperty HighBeamCommandProperty = BindableProperty.Create(nameof(HighBeamCommand),
        typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    public static readonly BindableProperty FogBeamCommandProperty = BindableProperty.Create(nameof(FogBeamCommand),
        typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    /// <summary>
    /// The argument order matches the other command fields, spread over three lines.
    /// </summary>
    public static readonly BindableProperty HazardLightCommandProperty = BindableProperty.Create(
        nameof(HazardLightCommand),
        typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    public static readonly BindableProperty EmergencyLightCommandProperty = BindableProperty.Create(
        nameof(EmergencyLightCommand), typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    public static readonly BindableProperty RightDifferentialCommandProperty = BindableProperty.Create(
        nameof(RightDifferentialCommand), typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    /// <summary>
    /// This is the last of the nine command fields, one for each event subscribed in the
    /// constructor.
    /// </summary>
    public static readonly BindableProperty RightSignCommandProperty = BindableProperty.Create(nameof(RightSignCommand),
        typeof(ICommand), typeof(DashboardUI), null, BindingMode.OneWay);

    #endregion

    #region Bound Properties

    /// <summary>
    /// The arguments are: name, value type, declaring type, default, binding mode, no value
    /// validator (null), and then the change callback. Xamarin.Forms runs the callback only when a
    /// stored value changes, not for the default, so default(int), which is 0, is never forwarded
    /// on its own.
    /// </summary>
    public static readonly BindableProperty RunningHoursProperty = BindableProperty.Create(nameof(RunningHours),
        typeof(int), typeof(DashboardUI), default(int), BindingMode.OneWay, null,
        RunningHoursChanged);

    /// <summary>
    /// Every bool flag below uses the same shape: default false, OneWay, no validator, and a
    /// callback named after the property.
    /// </summary>
    public static readonly BindableProperty IsOperatorOnSeatProperty = BindableProperty.Create(nameof(IsOperatorOnSeat),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsOperatorOnSeatChanged);

    public static readonly BindableProperty IsDoorOpenProperty = BindableProperty.Create(nameof(IsDoorOpen),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsDoorOpenChanged);

    /// <summary>
    /// The property name is on its own line because it is long. The registration itself matches the
    /// other bool flags.
    /// </summary>
    public static readonly BindableProperty IsEmergencyBrakeActivatedProperty = BindableProperty.Create(
        nameof(IsEmergencyBrakeActivated),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsEmergencyBrakeActivatedChanged);

    public static readonly BindableProperty IsLeftSuspensionAtMaximumPressureProperty = BindableProperty.Create(
        nameof(IsLeftSuspensionAtMaximumPressure),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsLeftSuspensionAtMaximumPressureChanged);

    public static readonly BindableProperty IsRightSuspensionAtMaximumPressureProperty = BindableProperty.Create(
        nameof(IsRightSuspensionAtMaximumPressure),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsRightSuspensionAtMaximumPressureChanged);

    public static readonly BindableProperty IsAirConditionerOnProperty = BindableProperty.Create(
        nameof(IsAirConditionerOn),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsAirConditionerOnChanged);

    public static readonly BindableProperty IsBatteryTooLowProperty = BindableProperty.Create(nameof(IsBatteryTooLow),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsBatteryTooLowChanged);

    public static readonly BindableProperty IsOilPressureTooHighProperty = BindableProperty.Create(
        nameof(IsOilPressureTooHigh),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsOilPressureTooHighChanged);

    public static readonly BindableProperty IsOilTemperatureTooHighProperty = BindableProperty.Create(
        nameof(IsOilTemperatureTooHigh),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsOilTemperatureTooHighChanged);

    public static readonly BindableProperty IsTransmissionTemperatureTooHighProperty = BindableProperty.Create(
        nameof(IsTransmissionTemperatureTooHigh),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsTransmissionTemperatureTooHighChanged);

    public static readonly BindableProperty IsTransmissionPressureTooHighProperty = BindableProperty.Create(
        nameof(IsTransmissionPressureTooHigh),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsTransmissionPressureTooHighChanged);

    /// <summary>
    /// IsNeutral and IsReverse are registered separately, so each has its own change notification
    /// and redraw.
    /// </summary>
    public static readonly BindableProperty IsNeutralProperty = BindableProperty.Create(nameof(IsNeutral),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsNeutralChanged);

    public static readonly BindableProperty IsReverseProperty = BindableProperty.Create(nameof(IsReverse),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsReverseChanged);

    /// <summary>
    /// The default 30 is what the MaxRpm getter reports before anything is set. No callback runs
    /// for defaults, so the dashboard only receives a value after a different one is stored. For
    /// example, setting 40 and then 30 forwards 40 and then 30.
    /// </summary>
    public static readonly BindableProperty MaxRpmProperty = BindableProperty.Create(nameof(MaxRpm),
        typeof(int), typeof(DashboardUI), 30, BindingMode.OneWay, null,
        MaxRpmChanged);

    /// <summary>
    /// The default 80 works like MaxRpm's. Assigning 80 to a fresh view changes nothing and
    /// forwards nothing.
    /// </summary>
    public static readonly BindableProperty MaxSpeedProperty = BindableProperty.Create(nameof(MaxSpeed),
        typeof(int), typeof(DashboardUI), 80, BindingMode.OneWay, null,
        MaxSpeedChanged);

    /// <summary>
    /// The default is 0. The first nonzero Rpm is the first value Dashboard receives through this
    /// path.
    /// </summary>
    public static readonly BindableProperty RpmProperty = BindableProperty.Create(nameof(Rpm),
        typeof(int), typeof(DashboardUI), default(int), BindingMode.OneWay, null,
        RpmChanged);

    /// <summary>
    /// The default is 0. It is forwarded through SpeedChanged on each later change.
    /// </summary>
    public static readonly BindableProperty SpeedProperty = BindableProperty.Create(nameof(Speed),
        typeof(int), typeof(DashboardUI), default(int), BindingMode.OneWay, null,
        SpeedChanged);

    /// <summary>
    /// The default 31 stays in the bindable store only, until a different value is set and
    /// GraduationsAmountChanged forwards it.
    /// </summary>
    public static readonly BindableProperty GraduationsAmountProperty = BindableProperty.Create(
        nameof(GraduationsAmount),
        typeof(int), typeof(DashboardUI), 31, BindingMode.OneWay, null,
        GraduationsAmountChanged);

    /// <summary>
    /// The default is 100. It pairs with FuelLevelProperty's default of 0 and
    /// FuelLowLevelThresholdProperty's default of 20.
    /// </summary>
    public static readonly BindableProperty FuelMaxLevelProperty = BindableProperty.Create(nameof(FuelMaxLevel),
        typeof(int), typeof(DashboardUI), 100, BindingMode.OneWay, null,
        FuelMaxLevelChanged);

    public static readonly BindableProperty FuelLevelProperty = BindableProperty.Create(nameof(FuelLevel),
        typeof(int), typeof(DashboardUI), default(int), BindingMode.OneWay, null,
        FuelLevelChanged);

    /// <summary>
    /// The default 20 is an int like the fuel levels. No cross-field check ties it to FuelMaxLevel.
    /// </summary>
    public static readonly BindableProperty FuelLowLevelThresholdProperty = BindableProperty.Create(
        nameof(FuelLowLevelThreshold),
        typeof(int), typeof(DashboardUI), 20, BindingMode.OneWay, null,
        FuelLowLevelThresholdChanged);

    /// <summary>
    /// The default is 100. Together with HighTemperatureThresholdProperty's default of 80, these
    /// are the view's initial temperature scale values.
    /// </summary>
    public static readonly BindableProperty MaxTemperatureProperty = BindableProperty.Create(nameof(MaxTemperature),
        typeof(int), typeof(DashboardUI), 100, BindingMode.OneWay, null,
        MaxTemperatureChanged);

    public static readonly BindableProperty TemperatureProperty = BindableProperty.Create(nameof(Temperature),
        typeof(int), typeof(DashboardUI), default(int), BindingMode.OneWay, null,
        TemperatureChanged);

    /// <summary>
    /// The default is 80. Like every default here, it is not forwarded to Dashboard unless it is
    /// reassigned after another value.
    /// </summary>
    public static readonly BindableProperty HighTemperatureThresholdProperty = BindableProperty.Create(
        nameof(HighTemperatureThreshold),
        typeof(int), typeof(DashboardUI), 80, BindingMode.OneWay, null,
        HighTemperatureThresholdChanged);

    /// <summary>
    /// All eighteen button light and pressed fields follow one layout: bool, default false, OneWay,
    /// no validator, and a callback named after the property.
    /// </summary>
    public static readonly BindableProperty IsLeftSignButtonLightOnProperty = BindableProperty.Create(
        nameof(IsLeftSignButtonLightOn), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsLeftSignButtonLightOnChanged);

    public static readonly BindableProperty IsLeftSignButtonPressedProperty = BindableProperty.Create(
        nameof(IsLeftSignButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsLeftSignButtonPressedChanged);

    public static readonly BindableProperty IsLeftDifferentialButtonLightOnProperty = BindableProperty.Create(
        nameof(IsLeftDifferentialButtonLightOn), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay,
        null, IsLeftDifferentialButtonLightOnChanged);

    public static readonly BindableProperty IsLeftDifferentialButtonPressedProperty = BindableProperty.Create(
        nameof(IsLeftDifferentialButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay,
        null,
        IsLeftDifferentialButtonPressedChanged);

    public static readonly BindableProperty IsLowBeamButtonLightOnProperty = BindableProperty.Create(
        nameof(IsLowBeamButtonLightOn),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsLowBeamButtonLightOnChanged);

    public static readonly BindableProperty IsLowBeamButtonPressedProperty = BindableProperty.Create(
        nameof(IsLowBeamButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsLowBeamButtonPressedChanged);

    public static readonly BindableProperty IsHighBeamButtonLightOnProperty = BindableProperty.Create(
        nameof(IsHighBeamButtonLightOn), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsHighBeamButtonLightOnChanged);

    public static readonly BindableProperty IsHighBeamButtonPressedProperty = BindableProperty.Create(
        nameof(IsHighBeamButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsHighBeamButtonPressedChanged);

    public static readonly BindableProperty IsFogBeamButtonLightOnProperty = BindableProperty.Create(
        nameof(IsFogBeamButtonLightOn),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsFogBeamButtonLightOnChanged);

    public static readonly BindableProperty IsFogBeamButtonPressedProperty = BindableProperty.Create(
        nameof(IsFogBeamButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsFogBeamButtonPressedChanged);

    public static readonly BindableProperty IsHazardLightButtonLightOnProperty = BindableProperty.Create(
        nameof(IsHazardLightButtonLightOn), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsHazardLightButtonLightOnChanged);

    public static readonly BindableProperty IsHazardLightButtonPressedProperty = BindableProperty.Create(
        nameof(IsHazardLightButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsHazardLightButtonPressedChanged);

    public static readonly BindableProperty IsEmergencyLightButtonLightOnProperty = BindableProperty.Create(
        nameof(IsEmergencyLightButtonLightOn), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay,
        null, IsEmergencyLightButtonLightOnChanged);

    public static readonly BindableProperty IsEmergencyLightButtonPressedProperty = BindableProperty.Create(
        nameof(IsEmergencyLightButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay,
        null,
        IsEmergencyLightButtonPressedChanged);

    /// <summary>
    /// Its name follows the property IsRightDifferentialLightButtonLightOn, and its callback keeps
    /// the same name.
    /// </summary>
    public static readonly BindableProperty IsRightDifferentialLightButtonLightOnProperty = BindableProperty.Create(
        nameof(IsRightDifferentialLightButtonLightOn), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay,
        null, IsRightDifferentialLightButtonLightOnChanged);

    public static readonly BindableProperty IsRightDifferentialButtonPressedProperty = BindableProperty.Create(
        nameof(IsRightDifferentialButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay,
        null,
        IsRightDifferentialButtonPressedChanged);

    public static readonly BindableProperty IsRightSignButtonLightOnProperty = BindableProperty.Create(
        nameof(IsRightSignButtonLightOn),
        typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsRightSignButtonLightOnChanged);

    public static readonly BindableProperty IsRightSignButtonPressedProperty = BindableProperty.Create(
        nameof(IsRightSignButtonPressed), typeof(bool), typeof(DashboardUI), false, BindingMode.OneWay, null,
        IsRightSignButtonPressedChanged);

    #endregion

    #region Bindable Properties Changers

    /// <summary>
    /// Runs after the new value has been stored, whether it came from a binding, from XAML or from
    /// the RunningHours setter. The type pattern gives this static method access to the instance's
    /// private dashboard and skips any other BindableObject. The unbox to int matches the int type
    /// registered for the property.
    /// </summary>
    private static void RunningHoursChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.RunningHours = (int)newValue;
            // The dashboard is updated before the surface is invalidated, so any redraw that
            // follows sees the new value.
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Same two steps as RunningHoursChanged: forward the bool, then invalidate.
    /// </summary>
    private static void IsOperatorOnSeatChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsOperatorOnSeat = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsDoorOpenChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsDoorOpen = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Forwards the emergency brake flag. It does not change any other warning state.
    /// </summary>
    private static void IsEmergencyBrakeActivatedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsEmergencyBrakeActivated = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Left and right suspension each have their own callback, so one change invalidates the
    /// surface once.
    /// </summary>
    private static void IsLeftSuspensionAtMaximumPressureChanged(BindableObject bindable, object oldValue,
        object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsLeftSuspensionAtMaximumPressure = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsRightSuspensionAtMaximumPressureChanged(BindableObject bindable, object oldValue,
        object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsRightSuspensionAtMaximumPressure = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsAirConditionerOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsAirConditionerOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Forwards the battery flag as given. No debouncing happens here, so every toggle causes an
    /// invalidation.
    /// </summary>
    private static void IsBatteryTooLowChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsBatteryTooLow = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsOilPressureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsOilPressureTooHigh = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsOilTemperatureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsOilTemperatureTooHigh = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsTransmissionTemperatureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsTransmissionTemperatureTooHigh = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsTransmissionPressureTooHighChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsTransmissionPressureTooHigh = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Neutral is forwarded without touching IsReverse. Any exclusivity between them is up to the
    /// binding source or Dashboard.
    /// </summary>
    private static void IsNeutralChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsNeutral = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsReverseChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsReverse = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Only the maximum is sent. Rpm is not re-sent, so Dashboard gets MaxRpm and Rpm as separate
    /// updates, each followed by its own invalidation.
    /// </summary>
    private static void MaxRpmChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.MaxRpm = (int)newValue;
            view.InvalidateSurface();
        }
    }

    private static void MaxSpeedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.MaxSpeed = (int)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Runs for every distinct Rpm value, so a source that changes quickly invalidates the surface
    /// once per change.
    /// </summary>
    private static void RpmChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.Rpm = (int)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Mirrors RpmChanged for speed. The value is not clamped to MaxSpeed before forwarding.
    /// </summary>
    private static void SpeedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.Speed = (int)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Forwards the graduation count as given. Zero or a negative count is not rejected here.
    /// </summary>
    private static void GraduationsAmountChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.GraduationsAmount = (int)newValue;
            view.InvalidateSurface();
        }
    }

    private static void FuelMaxLevelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.FuelMaxLevel = (int)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Only FuelLevel is pushed. FuelMaxLevel and FuelLowLevelThreshold keep whatever Dashboard
    /// last received.
    /// </summary>
    private static void FuelLevelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.FuelLevel = (int)newValue;
            view.InvalidateSurface();
        }
    }

    private static void FuelLowLevelThresholdChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.FuelLowLevelThreshold = (int)newValue;
            view.InvalidateSurface();
        }
    }

    private static void MaxTemperatureChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.MaxTemperature = (int)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Forwards the raw temperature. Comparing it with HighTemperatureThreshold is left to
    /// Dashboard.
    /// </summary>
    private static void TemperatureChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.Temperature = (int)newValue;
            view.InvalidateSurface();
        }
    }

    private static void HighTemperatureThresholdChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.HighTemperatureThreshold = (int)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Button light callbacks only change what Dashboard shows. They do not raise the button's
    /// click event or execute any command.
    /// </summary>
    private static void IsLeftSignButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsLeftSignButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// The pressed value set here is the one the click handler reads back from the dashboard as the
    /// command parameter.
    /// </summary>
    private static void IsLeftSignButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsLeftSignButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsLeftDifferentialButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsLeftDifferentialButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_LeftDifferentialButtonClicked reads for
    /// LeftDifferentialCommand.
    /// </summary>
    private static void IsLeftDifferentialButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsLeftDifferentialButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsLowBeamButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsLowBeamButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_LowBeamButtonClicked reads for LowBeamCommand.
    /// </summary>
    private static void IsLowBeamButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsLowBeamButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsHighBeamButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsHighBeamButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_HighBeamButtonClicked reads for HighBeamCommand.
    /// </summary>
    private static void IsHighBeamButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsHighBeamButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsFogBeamButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsFogBeamButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_FogBeamButtonClicked reads for FogBeamCommand.
    /// </summary>
    private static void IsFogBeamButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsFogBeamButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsHazardLightButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsHazardLightButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_HazardLightButtonClicked reads for HazardLightCommand.
    /// </summary>
    private static void IsHazardLightButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsHazardLightButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsEmergencyLightButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsEmergencyLightButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_EmergencyLightButtonClicked reads for
    /// EmergencyLightCommand.
    /// </summary>
    private static void IsEmergencyLightButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsEmergencyLightButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Forwards to the dashboard member of the same unusual name,
    /// IsRightDifferentialLightButtonLightOn.
    /// </summary>
    private static void IsRightDifferentialLightButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsRightDifferentialLightButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_RightDifferentialButtonClicked reads for
    /// RightDifferentialCommand.
    /// </summary>
    private static void IsRightDifferentialButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsRightDifferentialButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    private static void IsRightSignButtonLightOnChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsRightSignButtonLightOn = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    /// <summary>
    /// Updates the value that Dashboard_RightSignButtonClicked reads for RightSignCommand.
    /// </summary>
    private static void IsRightSignButtonPressedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue != newValue && bindable is DashboardUI view)
        {
            view.dashboard.IsRightSignButtonPressed = (bool)newValue;
            view.InvalidateSurface();
        }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Runs when dashboard raises LeftSignButtonClicked. The command is read through the bindable
    /// property at this moment, so rebinding takes effect on the next click. The ?. operator makes
    /// an unbound command do nothing. The parameter is the dashboard's current pressed state, boxed
    /// as a bool.
    /// </summary>
    private void Dashboard_LeftSignButtonClicked()
    {
        LeftSignCommand?.Execute(dashboard.IsLeftSignButtonPressed);
    }
    /// <summary>
    /// Same flow for the left differential button. The parameter is read from the dashboard, not
    /// from the bindable IsLeftDifferentialButtonPressed.
    /// </summary>
    private void Dashboard_LeftDifferentialButtonClicked()
    {
        LeftDifferentialCommand?.Execute(dashboard.IsLeftDifferentialButtonPressed);
    }
    /// <summary>
    /// Low beam click: executes LowBeamCommand, if one is bound, with the dashboard's low beam
    /// pressed state.
    /// </summary>
    private void Dashboard_LowBeamButtonClicked()
    {
        LowBeamCommand?.Execute(dashboard.IsLowBeamButtonPressed);
    }

    /// <summary>
    /// High beam click: executes HighBeamCommand, if one is bound, with the dashboard's high beam
    /// pressed state.
    /// </summary>
    private void Dashboard_HighBeamButtonClicked()
    {
        HighBeamCommand?.Execute(dashboard.IsHighBeamButtonPressed);
    }

    /// <summary>
    /// Fog beam click: executes FogBeamCommand, if one is bound, with the dashboard's fog beam
    /// pressed state.
    /// </summary>
    private void Dashboard_FogBeamButtonClicked()
    {
        FogBeamCommand?.Execute(dashboard.IsFogBeamButtonPressed);
    }

    /// <summary>
    /// Hazard light click: executes HazardLightCommand, if one is bound, with the dashboard's
    /// hazard pressed state.
    /// </summary>
    private void Dashboard_HazardLightButtonClicked()
    {
        HazardLightCommand?.Execute(dashboard.IsHazardLightButtonPressed);
    }

    /// <summary>
    /// Emergency light click: executes EmergencyLightCommand, if one is bound, with the dashboard's
    /// emergency light pressed state.
    /// </summary>
    private void Dashboard_EmergencyLightButtonClicked()
    {
        EmergencyLightCommand?.Execute(dashboard.IsEmergencyLightButtonPressed);
    }

    /// <summary>
    /// Right differential click: executes RightDifferentialCommand, if one is bound, with the
    /// dashboard's right differential pressed state.
    /// </summary>
    private void Dashboard_RightDifferentialButtonClicked()
    {
        RightDifferentialCommand?.Execute(dashboard.IsRightDifferentialButtonPressed);
    }
    /// <summary>
    /// Right sign click: executes RightSignCommand, if one is bound. With no binding, the click has
    /// no effect outside Dashboard.
    /// </summary>
    private void Dashboard_RightSignButtonClicked()
    {
        RightSignCommand?.Execute(dashboard.IsRightSignButtonPressed);
    }

    #endregion
}
