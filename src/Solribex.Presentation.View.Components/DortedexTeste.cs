using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.SinglePrecision;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// A tank gauge: a tank of capacity Tamanho filled up to Atual in Cor, between a top band in
    /// CimaCor and a bottom band in BaixoCor, with the level and its unit written in the middle
    /// when MostrarTexto. It raises PropertyChanged when one of its properties takes a new value.
    /// </summary>
    public class DortedexTeste : SinglePrecisionComponent, INotifyPropertyChanged
    {
        private const float BandShare = 0.1f;

        private readonly string unidade;
        private readonly float percentualLargura;
        private readonly float percentualAltura;
        private float tamanho;
        private float atual;
        private Color cor;
        private bool mostrarTexto;
        private float tamanhoTexto = 20;
        private Color cimaCor;
        private Color baixoCor;
        private Color textoCor;

        /// <param name="unidade">Unit written after the level.</param>
        /// <param name="percentualLargura">Share of the screen's width the tank takes, in percent.</param>
        /// <param name="percentualAltura">Share of the screen's height the tank takes, in percent.</param>
        public DortedexTeste(SinglePrecisionScreenFactory screenFactory, Color cimaCor, Color cor, Color baixoCor, Color textoCor,
            float tamanho, string unidade, bool mostrarTexto, float percentualLargura, float percentualAltura) : base(screenFactory)
        {
            this.cimaCor = cimaCor;
            this.cor = cor;
            this.baixoCor = baixoCor;
            this.textoCor = textoCor;
            this.tamanho = tamanho;
            this.unidade = unidade;
            this.mostrarTexto = mostrarTexto;
            this.percentualLargura = percentualLargura;
            this.percentualAltura = percentualAltura;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Capacity of the tank: the level that fills it.
        /// </summary>
        public float Tamanho { get => tamanho; set => Set(ref tamanho, value); }

        /// <summary>
        /// Level in the tank; drawn within 0 and Tamanho, written as it is.
        /// </summary>
        public float Atual { get => atual; set => Set(ref atual, value); }

        public Color Cor { get => cor; set => Set(ref cor, value); }
        public bool MostrarTexto { get => mostrarTexto; set => Set(ref mostrarTexto, value); }
        public float TamanhoTexto { get => tamanhoTexto; set => Set(ref tamanhoTexto, value); }
        public Color CimaCor { get => cimaCor; set => Set(ref cimaCor, value); }
        public Color BaixoCor { get => baixoCor; set => Set(ref baixoCor, value); }
        public Color TextoCor { get => textoCor; set => Set(ref textoCor, value); }

        protected override void Draw(SinglePrecisionScreen screen)
        {
            float width = screen.Width * percentualLargura / 100, height = screen.Height * percentualAltura / 100;
            float left = (screen.Width - width) / 2, top = (screen.Height - height) / 2;
            float band = height * BandShare, body = height - 2 * band;
            float filled = body * (Tamanho > 0 ? Math.Max(0, Math.Min(1, Atual / Tamanho)) : 0);

            screen.FillRectangle(new Rectangle2D(left, top, width, band), CimaCor);
            screen.FillRectangle(new Rectangle2D(left, top + band + body - filled, width, filled), Cor);
            screen.FillRectangle(new Rectangle2D(left, top + band + body, width, band), BaixoCor);
            if (MostrarTexto)
                screen.DrawText($"{Atual:0.#} {unidade}", new Point2D(screen.Width / 2, screen.Height / 2 + TamanhoTexto * 0.35f), TamanhoTexto, TextoCor);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged, unless the property holds it already.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
