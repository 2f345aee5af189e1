/*
 * Exposes a drawing component as a Xamarin.Forms control by mirroring eight of its settings as
 * two-way bindable properties. A value set on a bindable property runs its static propertyChanged
 * callback. That callback converts the value if it is a colour, writes it onto the wrapped
 * component and asks for a repaint. In the other direction, the component's PropertyChanged event
 * is handled by copying the named value back through the matching CLR setter, whose equality check
 * ends the round trip. The component is built once in the constructor and is also what the base
 * class receives through BareComponent.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Drawing.Presentation.XF;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Presentation.View.Components.XamarinForms
{
    /// <summary>
    /// Xamarin.Forms control that wraps a DortedexTeste drawing component and keeps its bindable
    /// properties and the component's own properties in step in both directions.
    /// </summary>
    public class DortedexUI : XamarinComponent
    {
        /// <summary>
        /// Created once in the constructor and never replaced. Every callback below writes into
        /// this instance and the PropertyChanged handler reads from it, so both directions of the
        /// sync act on the same object.
        /// </summary>
        private readonly DortedexTeste dortedexTeste;

        //constructor

        public DortedexUI() : base(useOpenGl: false)
        {
            // The component gets its starting values here, not from the bindable properties, whose
            // defaults are 0, false and the default Xamarin.Forms colour. Those defaults are not
            // pushed to it. Until a property is assigned, the component keeps these arguments
            // while the bindable getters still return their defaults.
            dortedexTeste = new DortedexTeste(
                new SkiaSinglePrecisionScreenFactory(),
                DefaultCorCima, DefaultCorCentro, DefaultCorBaixo, DefaultCorTexto,
                150,
                "m³",
                true, 100, 100);

            // Subscribing here lets a change made on the component itself, not through this
            // control, be copied back into the matching bindable property and so reach any TwoWay
            // binding.
            dortedexTeste.PropertyChanged += DortedexTeste_PropertyChanged;
        }

        // properties

        public static BindableProperty TamanhoProperty = BindableProperty.Create(
            propertyName: "Tamanho",
            returnType: typeof(float),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnTamanhoChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public float Tamanho
        {
            get => (float)GetValue(TamanhoProperty);
            set
            {
                // Returning early on an equal value stops the round trip. OnTamanhoChanged writes
                // the component, the component's PropertyChanged calls this setter with the same
                // value, and this check ends it there.
                if (Tamanho == value) return;

                SetValue(TamanhoProperty, value);
                // OnPropertyChanged with no argument takes the caller member name, here Tamanho.
                OnPropertyChanged();
            }
        }

        public static BindableProperty AtualProperty = BindableProperty.Create(
            propertyName: "Atual",
            returnType: typeof(float),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnAtualChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public float Atual
        {
            get => (float)GetValue(AtualProperty);
            set
            {
                // Example: Atual is 0 and a binding assigns 42. The check passes, SetValue runs
                // OnAtualChanged and the component is set to 42. If the component then reports
                // Atual, the handler assigns 42 here again and this line returns.
                if (Atual == value) return;

                SetValue(AtualProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty CorProperty = BindableProperty.Create(
            propertyName: "Cor",
            returnType: typeof(Xamarin.Forms.Color),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnCorChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public Xamarin.Forms.Color Cor
        {
            get => (Xamarin.Forms.Color)GetValue(CorProperty);
            set
            {
                // Xamarin.Forms.Color compares by value with ==, so reassigning an equal colour
                // stops here even if it is a different instance.
                if (Cor == value) return;

                SetValue(CorProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty MostrarTextoProperty = BindableProperty.Create(
            propertyName: "MostrarTexto",
            returnType: typeof(bool),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnMostrarTextoChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public bool MostrarTexto
        {
            get => (bool)GetValue(MostrarTextoProperty);
            set
            {
                // Same guard for a bool: only a real flip of the flag reaches SetValue and the
                // component.
                if (MostrarTexto == value) return;

                SetValue(MostrarTextoProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty TamanhoTextoProperty = BindableProperty.Create(
            propertyName: "TamanhoTexto",
            returnType: typeof(float),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnTamanhoTextoChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public float TamanhoTexto
        {
            get => (float)GetValue(TamanhoTextoProperty);
            set
            {
                if (TamanhoTexto == value) return;

                SetValue(TamanhoTextoProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty CimaCorProperty = BindableProperty.Create(
            propertyName: "CimaCor",
            returnType: typeof(Xamarin.Forms.Color),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnCimaCorChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public Xamarin.Forms.Color CimaCor
        {
            get => (Xamarin.Forms.Color)GetValue(CimaCorProperty);
            set
            {
                if (CimaCor == value) return;

                SetValue(CimaCorProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty BaixoCorProperty = BindableProperty.Create(
            propertyName: "BaixoCor",
            returnType: typeof(Xamarin.Forms.Color),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnBaixoCorChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public Xamarin.Forms.Color BaixoCor
        {
            get => (Xamarin.Forms.Color)GetValue(BaixoCorProperty);
            set
            {
                if (BaixoCor == value) return;

                SetValue(BaixoCorProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty TextoCorProperty = BindableProperty.Create(
            propertyName: "TextoCor",
            returnType: typeof(Xamarin.Forms.Color),
            declaringType: typeof(DortedexUI),
            defaultValue: default,
            propertyChanged: OnTextoCorChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public Xamarin.Forms.Color TextoCor
        {
            get => (Xamarin.Forms.Color)GetValue(TextoCorProperty);
            set
            {
                if (TextoCor == value) return;

                SetValue(TextoCorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The base XamarinComponent gets the wrapped component through this override. It returns
        /// the same instance for the control's whole life because the field is readonly.
        /// </summary>
        protected override Drawing.Presentation.Component BareComponent => dortedexTeste;

        //privates

        private static readonly Color DefaultCorCima = new Color(255, 255, 255);
        /// <summary>
        /// These use the library Color type aliased at the top of the file, which the component
        /// constructor takes, not Xamarin.Forms colours. The bindable colour properties only pick
        /// them up when the component reports a change.
        /// </summary>
        private static readonly Color DefaultCorCentro = new Color(33, 110, 169);
        private static readonly Color DefaultCorBaixo = new Color(255, 255, 255);
        private static readonly Color DefaultCorTexto = new Color(50, 50, 50);

        private static void OnTamanhoChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            // The pattern checks make the callback do nothing unless the object is this control
            // and the new value is a boxed float. After writing the component, InvalidateSurface
            // requests a repaint so the new value is drawn.
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is float tamanho)
            {
                dortedexUI.dortedexTeste.Tamanho = tamanho;
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnAtualChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is float atual)
            {
                dortedexUI.dortedexTeste.Atual = atual;
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnCorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            // Colours cross the boundary by conversion. ToVColor turns the Xamarin.Forms value
            // into the component's colour type here, and ToXFColor does the reverse in the
            // PropertyChanged handler.
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is Xamarin.Forms.Color cor)
            {
                dortedexUI.dortedexTeste.Cor = cor.ToVColor();
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnMostrarTextoChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is bool mostrarTexto)
            {
                // Written straight through, since bool needs no conversion between the two sides.
                dortedexUI.dortedexTeste.MostrarTexto = mostrarTexto;
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnTamanhoTextoChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is float tamanhoTexto)
            {
                // TamanhoTexto on the control maps to TamanhoTexto on the component, and the
                // surface is invalidated like the other callbacks.
                dortedexUI.dortedexTeste.TamanhoTexto = tamanhoTexto;
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnTextSizeChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is float tamanhoTexto)
            {
                dortedexUI.dortedexTeste.TamanhoTexto = tamanhoTexto;
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnCimaCorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is Xamarin.Forms.Color cor)
            {
                // CimaCor maps to the component's CimaCor, converted the same way as Cor.
                dortedexUI.dortedexTeste.CimaCor = cor.ToVColor();
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnBaixoCorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is Xamarin.Forms.Color cor)
            {
                // BaixoCor maps to the component's BaixoCor.
                dortedexUI.dortedexTeste.BaixoCor = cor.ToVColor();
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnTankTextColorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is Xamarin.Forms.Color cor)
            {
                dortedexUI.dortedexTeste.TextoCor = cor.ToVColor();
                dortedexUI.InvalidateSurface();
            }
        }

        private static void OnTextoCorChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            if (bindableObject is DortedexUI dortedexUI && oldValue != newValue && newValue is Xamarin.Forms.Color cor)
            {
                // TextoCor maps to the component's TextoCor. This is the callback registered on
                // TextoCorProperty.
                dortedexUI.dortedexTeste.TextoCor = cor.ToVColor();
                dortedexUI.InvalidateSurface();
            }
        }

        /// <summary>
        /// Delegate method for handling when a property of the underlying component is changed.
        /// </summary>
        /// <param name="sender"/>
        /// <param name="e"/>
        private void DortedexTeste_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Compares the event's property name with the component's member names via nameof.
            // Names not listed here, including a null name, fall through every branch and are
            // ignored.
            if (e.PropertyName == nameof(dortedexTeste.Tamanho))
            {
                // Assigns through the CLR setter, not SetValue, so the equality guard applies and
                // OnTamanhoChanged only runs again when the value really differs.
                Tamanho = dortedexTeste.Tamanho;
            }
            else if (e.PropertyName == nameof(dortedexTeste.Atual))
            {
                Atual = dortedexTeste.Atual;
            }
            else if (e.PropertyName == nameof(dortedexTeste.Cor))
            {
                // Converted back to a Xamarin.Forms colour before assignment, so the setter
                // compares two Xamarin.Forms values.
                Cor = dortedexTeste.Cor.ToXFColor();
            }
            else if (e.PropertyName == nameof(dortedexTeste.MostrarTexto))
            {
                MostrarTexto = dortedexTeste.MostrarTexto;
            }
            else if (e.PropertyName == nameof(dortedexTeste.TamanhoTexto))
            {
                TamanhoTexto = dortedexTeste.TamanhoTexto;
            }
            else if (e.PropertyName == nameof(dortedexTeste.CimaCor))
            {
                // Same conversion for CimaCor. The component keeps its own colour type, and only
                // the control's copy is a Xamarin.Forms colour.
                CimaCor = dortedexTeste.CimaCor.ToXFColor();
            }
            else if (e.PropertyName == nameof(dortedexTeste.BaixoCor))
            {
                BaixoCor = dortedexTeste.BaixoCor.ToXFColor();
            }
            else if (e.PropertyName == nameof(dortedexTeste.TextoCor))
            {
                TextoCor = dortedexTeste.TextoCor.ToXFColor();
            }
        }
    }
}
