// Stand-in for the Bismuth framework: loads textures from PNG files and visual trees, storyboards
// and particle effects from XML files. Data objects are built anew at every load, so each caller
// gets its own; textures are loaded once and shared.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Bismuth.Framework.Particles;
using Bismuth.Framework.Sprites;
using Bismuth.Framework.Storyboarding;
using Bismuth.Framework.Visuals;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bismuth.Framework
{
    public class ContentManager
    {
        private readonly GraphicsDevice _device;
        private readonly string _root;
        private readonly Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

        public ContentManager(GraphicsDevice device, string root)
        {
            _device = device;
            _root = root;
        }

        public T Load<T>(string asset)
        {
            if (typeof(T) == typeof(Texture2D))
                return (T) (object) LoadTexture(asset);

            return (T) Read(Open(asset));
        }

        /// <summary>
        /// Loads an object of the caller's own, as every load of data does.
        /// </summary>
        public T Load<T>(string asset, bool unique)
        {
            return Load<T>(asset);
        }

        /// <summary>
        /// Loads the object of that name from a file that holds several.
        /// </summary>
        public T Load<T>(string asset, string name)
        {
            return (T) Read(Open(asset).DescendantsAndSelf().First(element => (string) element.Attribute("Name") == name));
        }

        private XElement Open(string asset)
        {
            using (var stream = TitleContainer.OpenStream(Path.Combine(_root, asset + ".xml")))
                return XElement.Load(stream);
        }

        private Texture2D LoadTexture(string asset)
        {
            Texture2D texture;
            if (!_textures.TryGetValue(asset, out texture))
            {
                using (var stream = TitleContainer.OpenStream(Path.Combine(_root, asset + ".png")))
                    _textures[asset] = texture = Texture2D.FromStream(_device, stream);
            }

            return texture;
        }

        private object Read(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "Storyboard":
                    return new Storyboard { Length = (float) element.Attribute("Length"), Loop = (bool?) element.Attribute("Loop") ?? false };
                case "ParticleEffect":
                    var color = Numbers(element, "Color");
                    return new BasicParticleEffect
                    {
                        Texture = LoadTexture((string) element.Attribute("Texture")),
                        Life = (float) element.Attribute("Life"),
                        Speed = (float) element.Attribute("Speed"),
                        Color = new Color((int) color[0], (int) color[1], (int) color[2]),
                    };
                default:
                    return ReadVisual(element);
            }
        }

        /// <summary>
        /// A Visual element makes a GameVisual, a Sprite element a SpriteVisual; child elements are its children.
        /// </summary>
        private GameVisual ReadVisual(XElement element)
        {
            var visual = element.Name.LocalName == "Sprite" ? new SpriteVisual() : new GameVisual();
            var position = Numbers(element, "Position");
            visual.Name = (string) element.Attribute("Name");
            visual.Position = position == null ? Vector2.Zero : new Vector2(position[0], position[1]);
            visual.Rotation = (float?) element.Attribute("Rotation") ?? 0;
            visual.Scale = (float?) element.Attribute("Scale") ?? 1;

            var texture = (string) element.Attribute("Texture");
            if (texture != null)
            {
                var frame = new SpriteFrame { Texture = LoadTexture(texture) };
                var rectangle = Numbers(element, "Rectangle");
                frame.Rectangle = rectangle == null
                    ? frame.Texture.Bounds
                    : new Rectangle((int) rectangle[0], (int) rectangle[1], (int) rectangle[2], (int) rectangle[3]);
                ((SpriteVisual) visual).Sprite = frame;
            }

            foreach (var child in element.Elements().Select(ReadVisual))
            {
                child.Parent = visual;
                visual.Children.Add(child);
            }

            return visual;
        }

        private static float[] Numbers(XElement element, string name)
        {
            var attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value.Split(' ').Select(XmlConvert.ToSingle).ToArray();
        }
    }
}
