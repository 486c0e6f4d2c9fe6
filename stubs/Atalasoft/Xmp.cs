// Stand-in for the XMP formatter of Atalasoft DotAnnotate (XmpFormatter;
// see Annotate.cs): writes and reads annotation layers (LayerData[]) as XML. The layout is this
// stand-in's own (one <Layer> per page, one element per annotation with its bounds, rotation, id,
// colours, a note's text and font, and extra properties); it is not DotAnnotate's XMP packet layout.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Atalasoft.Annotate
{
    public class XmpFormatter
    {
        public void Serialize(Stream stream, object layers)
        {
            IEnumerable<LayerData> data = layers as IEnumerable<LayerData> ?? new[] { (LayerData)layers };
            var root = new XElement("AnnotationLayers", data.Select(WriteLayer));
            new XDocument(root).Save(stream);
        }

        /// <summary>Reads the layers written by <see cref="Serialize"/>: a LayerData[] (null when the stream holds none).</summary>
        public object Deserialize(Stream stream)
        {
            XDocument document = XDocument.Load(stream);
            XElement root = document.Root;
            if (root == null)
                return null;
            IEnumerable<XElement> layerElements = root.Name.LocalName == "Layer" ? new[] { root } : root.Elements().Where(e => e.Name.LocalName == "Layer");
            return layerElements.Select(ReadLayer).ToArray();
        }

        private static XElement WriteLayer(LayerData layer)
        {
            return new XElement("Layer", layer.Items.Select(WriteItem));
        }

        private static XElement WriteItem(AnnotationData item)
        {
            var element = new XElement(item is RectangleData ? "Rectangle" : item is TextData ? "Text" : "Annotation",
                new XAttribute("x", F(item.Location.X)), new XAttribute("y", F(item.Location.Y)),
                new XAttribute("width", F(item.Size.Width)), new XAttribute("height", F(item.Size.Height)),
                new XAttribute("rotation", F(item.Rotation)), new XAttribute("id", item.AnnotationId.ToString()));
            var rectangle = item as RectangleData;
            var text = item as TextData;
            AnnotationBrush fill = rectangle != null ? rectangle.Fill : text?.Fill;
            AnnotationPen outline = rectangle != null ? rectangle.Outline : text?.Outline;
            if (fill != null)
                element.Add(new XAttribute("fill", ColorTranslator.ToHtml(fill.Color)), new XAttribute("fillAlpha", fill.Color.A));
            if (outline != null)
                element.Add(new XAttribute("outline", ColorTranslator.ToHtml(outline.Color)), new XAttribute("outlineWidth", F(outline.Width)));
            if (text != null && text.Text != null)
                element.Add(new XElement("Text", text.Text));
            if (text != null && text.FontBrush != null)
                element.Add(new XAttribute("fontColor", ColorTranslator.ToHtml(text.FontBrush.Color)));
            if (text != null && text.Font != null)
                element.Add(text.Font.Name == null ? null : new XAttribute("font", text.Font.Name), new XAttribute("fontSize", F(text.Font.Size)));
            foreach (KeyValuePair<string, string> property in item.GetAllExtraProperties())
                element.Add(new XElement("Property", new XAttribute("name", property.Key), property.Value ?? string.Empty));
            return element;
        }

        private static LayerData ReadLayer(XElement element)
        {
            var layer = new LayerData();
            foreach (XElement itemElement in element.Elements())
                layer.Items.Add(ReadItem(itemElement));
            return layer;
        }

        private static AnnotationData ReadItem(XElement element)
        {
            AnnotationData item;
            string fill = (string)element.Attribute("fill"), outline = (string)element.Attribute("outline"), fontColor = (string)element.Attribute("fontColor");
            AnnotationBrush brush = fill == null ? null : new AnnotationBrush(Color.FromArgb((int?)element.Attribute("fillAlpha") ?? 255, ColorTranslator.FromHtml(fill)));
            AnnotationPen pen = outline == null ? null : new AnnotationPen(ColorTranslator.FromHtml(outline), P(element, "outlineWidth"));
            switch (element.Name.LocalName)
            {
                case "Rectangle":
                    item = new RectangleData { Fill = brush, Outline = pen };
                    break;
                default:
                    item = new TextData { Text = (string)element.Element("Text"), Fill = brush, Outline = pen, FontBrush = fontColor == null ? null : new AnnotationBrush(ColorTranslator.FromHtml(fontColor)), Font = element.Attribute("fontSize") == null ? null : new AnnotationFont { Name = (string)element.Attribute("font"), Size = P(element, "fontSize") } };
                    break;
            }

            item.Location = new PointF(P(element, "x"), P(element, "y"));
            item.Size = new SizeF(P(element, "width"), P(element, "height"));
            item.Rotation = P(element, "rotation");
            item.AnnotationId = AnnotationIdentifier.Parse((string)element.Attribute("id"));
            foreach (XElement property in element.Elements("Property"))
                item.SetExtraProperty((string)property.Attribute("name"), property.Value);
            return item;
        }

        private static string F(float value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static float P(XElement element, string name)
        {
            string value = (string)element.Attribute(name);
            return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
