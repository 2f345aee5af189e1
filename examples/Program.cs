using System;
using System.Globalization;
using System.IO;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Presentation.View.Components.XamarinForms;

// Does a host's part for one control: creates AirHorizonUI, sets Pitch and Roll from the
// arguments, paints it at 300 x 300 through the stand-in renderer and writes a PNG.
// Usage: dotnet run --project examples -- PITCH ROLL [OUTPUT.png]
var pitch = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10;
var roll = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 20;
var path = Path.GetFullPath(args.Length > 2 ? args[2] : "air-horizon.png");

var horizon = new AirHorizonUI { Pitch = pitch, Roll = roll };
using (var bitmap = SKRasterRenderer.Render(horizon, 300, 300))
using (var file = File.Create(path))
    bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
Console.WriteLine(path);
