/*
 * Exercises ContentManager2 packs and the two effects inside Run, on the game's thread. Packs are
 * keyed by integer id. A pack with a name list is fixed and loads only those names; a pack with a
 * null list is dynamic and loads any name under its folder. The tests use ids 101 and 102 beside
 * the game's Misc pack. Final is tried on a separate ContentManager2 so the shared one stays
 * usable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Engine.Tests
{
    public class ContentTests
    {
        ContentManager2 CM = ContentManager2.Inst;

        [Fact]
        public void ContentLoadsAndEveryEffectParameterTakesItsValue()
        {
            GameHost.Run(() =>
            {
                // Asset names are accepted with either backslash or forward slash separators.
                Texture2D tex = CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");
                Assert.Equal(416, CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Textures/ImageFonts/Basic").Width);
                // The content builder writes every sound as one second of 16-bit silence at 22050
                // Hz, so the duration is exactly one second.
                Assert.Equal(TimeSpan.FromSeconds(1), CM.Load<SoundEffect>(ContentManager2.Directory.Misc, "Music/BossOK").Duration);

                Effect sprite = CM.Load<Effect>(ContentManager2.Directory.Misc, "Effects\\Sprite");
                // Each SetValue below must match the declared class of its parameter: a texture at
                // 0, a vector3 at 6, a float at 7 and matrices at 21 to 23.
                Assert.Equal(24, sprite.Parameters.Count);
                sprite.Parameters[0].SetValue(tex);
                sprite.Parameters[6].SetValue(Vector3.One);
                sprite.Parameters[7].SetValue(0.5f);
                sprite.Parameters[21].SetValue(Matrix.Identity);
                sprite.Parameters[22].SetValue(Matrix.Identity);
                sprite.Parameters[23].SetValue(Matrix.Identity);
                foreach (string name in new[] { "World", "View", "Projection" })
                    sprite.Parameters[name].SetValue(Matrix.Identity);
                sprite.Parameters["BasicTexture"].SetValue(tex);
                // Lookup by name and by index return the same parameter object.
                Assert.Same(sprite.Parameters["Projection"], sprite.Parameters[23]);
                // The pass is applied only after every parameter has a value.
                sprite.CurrentTechnique.Passes[0].Apply();

                Effect strip = CM.Load<Effect>(ContentManager2.Directory.Misc, "Effects\\TriangleStrip");
                foreach (string name in new[] { "World", "View", "Projection" })
                    strip.Parameters[name].SetValue(Matrix.Identity);
                strip.Parameters["Alpha"].SetValue(0.5f);
                strip.Parameters["BasicTexture"].SetValue(tex);
                strip.CurrentTechnique.Passes[0].Apply();
            });
        }

        [Fact]
        public void FixedPacksLoadOnlyTheirListAndUnloadTogether()
        {
            GameHost.Run(() =>
            {
                CM.AddPack(101, "Menu", new List<string> { "SFX/Misc/Kids", "SFX/Misc/Medal" }, "");
                // Confirm is not in pack 101's list, adding id 101 again is rejected, and id 999
                // was never added.
                Assert.Throws<ContentLoadException>(() => CM.Load<SoundEffect>(101, "SFX/Misc/Confirm"));
                Assert.Throws<ArgumentException>(() => CM.AddPack(101, "Again", null, ""));
                Assert.Throws<KeyNotFoundException>(() => CM.Load<SoundEffect>(999, "SFX/Misc/Kids"));

                // Items loaded one by one are unloaded with the pack too.
                SoundEffect kids = CM.Load<SoundEffect>(101, "SFX/Misc/Kids");
                // Loading a single item does not mark the pack loaded; only LoadPack does.
                Assert.False(CM.ContentPacks[101].IsLoaded);
                CM.UnloadPack(101);
                Assert.True(kids.IsDisposed);

                kids = CM.Load<SoundEffect>(101, "SFX/Misc/Kids");
                CM.LoadPack<SoundEffect>(101);
                Assert.True(CM.ContentPacks[101].IsLoaded);
                StringWriter printed = new StringWriter();
                TextWriter console = Console.Out;
                // Console output is redirected so Print's text can be checked, then restored.
                Console.SetOut(printed);
                CM.Print();
                Console.SetOut(console);
                // Print is expected to write each pack's name on its own line.
                Assert.Contains("Menu" + Environment.NewLine, printed.ToString());

                CM.UnloadPack(101);
                Assert.True(kids.IsDisposed);
                Assert.False(CM.ContentPacks[101].IsLoaded);
            });
        }

        [Fact]
        public void DynamicPacksLoadAnyNameButNotAll()
        {
            GameHost.Run(() =>
            {
                // The "/Music" folder lets "BossBad" resolve under Music. Loading one item marks a
                // dynamic pack loaded.
                CM.AddPack(102, "Level", null, "/Music");
                SoundEffect boss = CM.Load<SoundEffect>(102, "BossBad");
                Assert.True(CM.ContentPacks[102].IsLoaded);
                // A dynamic pack has no list, so LoadPack has nothing to load and throws.
                Assert.Throws<ContentLoadException>(() => CM.LoadPack<SoundEffect>(102));
                CM.UnloadPack(102);
                Assert.True(boss.IsDisposed);
            });
        }

        [Fact]
        public void FinalDisposesEveryPack()
        {
            GameHost.Run(() =>
            {
                // A fresh instance, so Final does not dispose the packs that the game and other
                // tests share.
                ContentManager2 packs = new ContentManager2();
                packs.Init(GameHost.Game.Services, "Content");
                packs.AddPack(1, "One", null, "");
                packs.Load<SoundEffect>(1, "SFX/Misc/Kids");
                packs.Final();
                Assert.Throws<ObjectDisposedException>(() => packs.Load<SoundEffect>(1, "SFX/Misc/Kids"));
                // After Final, loads throw ObjectDisposedException, but the pack entry itself
                // stays in ContentPacks.
                Assert.True(packs.ContentPacks.ContainsKey(1));
            });
        }
    }
}
