// Part of the stand-in for the engine's player: every path the scripts load from Resources, with
// the prefabs holding only the objects, names, tags, components, field wiring, colliders and clips
// that the scripts look up. Art and sound are blank placeholders.
//
// World layout (the game camera sees x -640..640, y -360..360): the ground is at y -228; the rider
// and Rigby stand at x -450; a jump lifts Rigby 250 (clears a low obstacle, up to 80 high), a double
// jump 475 (clears a tall one, 280 high); a tunnel reaches above any jump, so only ducking passes it.
using UnityEngine;
using static StandIn.Build;

namespace StandIn
{
    static class Assets
    {
        public const float Ground = -228f;

        static readonly string[] Textures =
        {
            "Textures/loadingImage", "Textures/SeekBarOutline", "Textures/SeekBarFiller",
            "Textures/ObstaclesWithName/rockParticleType1", "TrashPieces/rockParticleType1",
            "TrashPieces/piececrate", "TrashPieces/piececrate1", "TrashPieces/piececrate2", "TrashPieces/piececrate3", "TrashPieces/piececrate4",
            "TrashPieces/piecepaintcanblue", "TrashPieces/piecepaintcanyellow", "TrashPieces/piecepaintcancover", "TrashPieces/piecepaintcangreen", "TrashPieces/piecepaintcanright",
            "TrashPieces/piecetrashcanbag", "TrashPieces/piecetrashcanbag1", "TrashPieces/piecetrashcanright", "TrashPieces/piecetrashcancover", "TrashPieces/piecetrashcanleft",
            "TrashPieces/piecevending1", "TrashPieces/piecevending2", "TrashPieces/piecevending3", "TrashPieces/piecevending4", "TrashPieces/piecevending5",
        };

        static readonly string[] Sounds =
        {
            "zslam", "zbegin2", "zzap", "zbonus", "zbonus2", "zjump", "zland", "zhit1", "zfall", "zyell1", "zyell2", "zyell3", "zyell4",
            "zvending", "zarcade", "zrock", "ztrashcans", "zpaintcans", "zfridge", "zsofa", "zexplosion", "zcrates",
        };

        public static void Register()
        {
            foreach (string path in Textures)
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                Resources.Register(path, () => Texture(name));
            }
            foreach (string sound in Sounds)
            {
                string name = sound;
                Resources.Register("Audio/" + sound, () => new AudioClip(name, 0.5f));
            }
            Resources.Register("Audio/zloop1", () => new AudioClip("zloop1", 60f));

            Resources.Register("Prefabs/MainDriver", () => Add<Main>(Obj("MainDriver")).gameObject);
            Resources.Register("Prefabs/CameraPrefabs/GameCamera", () =>
            {
                GameObject go = Obj("GameCamera", z: -100, tag: "MainCamera");
                Add<Camera>(go);
                return go;
            });

            RegisterCharacters();
            RegisterPowerUps();
            RegisterObstacles();
            RegisterCans();
            RegisterParticles();
            RegisterMiscellaneous();
        }

        static void RegisterCharacters()
        {
            Resources.Register("Prefabs/AnimationObjects/CharacterRun", () =>
            {
                GameObject go = Obj("CharacterRun", x: -450, y: Ground, z: -11, tag: "Character");
                Add<OTAnimatingSprite>(go);
                Renderer(go);
                return go;
            });
            Resources.Register("Prefabs/AnimationObjects/RigbyJump", () =>
            {
                // Rigby's collider is sized by Rigby itself; standing, it spans y -228 to -136.
                GameObject go = Obj("RigbyJump", x: -450, y: -200, z: -12, tag: "Rigby");
                go.transform.localScale = new Vector3(80, 140, 1);
                Add<Rigby>(go);
                Add<OTAnimatingSprite>(go);
                Box(go, 1, 0.66f);
                Renderer(go);
                GameObject magnet = Obj("MagnetCollider", go, tag: "MagnetCollider");
                Box(magnet, 7.5f, 3f);
                return go;
            });
            Resources.Register("Prefabs/AnimationObjects/RigbyFall", () =>
            {
                GameObject go = Obj("RigbyFall", z: -12);
                Add<RigbyFall>(go).m_fVerticalSpeed = 300;
                Add<OTAnimatingSprite>(go);
                Clips(go, new AnimationClip("RigbyFallAnim", 1f));
                Renderer(go);
                return go;
            });
        }

        static void RegisterPowerUps()
        {
            Resources.Register("Prefabs/AnimationObjects/Duck", () =>
            {
                GameObject go = Obj("Duck");
                Add<BabyDuckPowerUp>(go);
                Renderer(go);
                return go;
            });
            Resources.Register("Prefabs/AnimationObjects/run lady", () =>
            {
                GameObject go = Obj("run lady", z: -11);
                Add<MuscleWomanBehaviour>(go);
                Add<OTAnimatingSprite>(go);
                Box(go, 150, 200);
                Renderer(go);
                return go;
            });
            Resources.Register("Prefabs/AnimationObjects/Unicorn", () =>
            {
                GameObject go = Obj("Unicorn", z: -11);
                Add<UnicornBehaviour>(go);
                Box(go, 200, 150);
                Renderer(go);
                return go;
            });
            Resources.Register("Prefabs/AnimationObjects/GUARDIAN", () =>
            {
                GameObject go = Obj("GUARDIAN");
                Add<GuardianBehaviour>(go);
                Add<OTAnimatingSprite>(go);
                Renderer(go);
                GameObject bomb = Obj("MoveBomb", go, y: -60);
                Add<MoveBomb>(bomb);
                for (int i = 1; i <= 3; i++) Renderer(Obj("Bomb" + i, bomb, x: (i - 2) * 30));
                return go;
            });
            Resources.Register("Prefabs/AnimationObjects/KeyboardPowerUp", () =>
            {
                GameObject go = Obj("KeyboardPowerUp", x: -100, y: -150, z: -12);
                KeyboardPowerUp keyboard = Add<KeyboardPowerUp>(go);
                keyboard.m_ptrKeyboard = Obj("Keyboard", go);
                Clips(keyboard.m_ptrKeyboard, new AnimationClip("KeyboardScaleAnim", 0.3f));
                keyboard.m_ptrBolt = Obj("Bolt", go, x: 150);
                for (int i = 1; i <= 3; i++) Renderer(Obj("Bolt" + i, keyboard.m_ptrBolt)).material.mainTexture = Texture("bolt1");
                keyboard.m_boltTexture2 = Texture("bolt2");
                GameObject trigger = Obj("KeyboardTrigger", go, x: 150);
                Add<KeyboardTrigger>(trigger);
                Box(trigger, 200, 400);
                return go;
            });
            Resources.Register("Prefabs/AnimationObjects/Explosion", () =>
            {
                GameObject go = Obj("Explosion");
                Renderer(go);
                return go;
            });
            foreach (string banner in new[] { "TextEnergyImage", "TextMuscleWomenImage", "TextUnicornsImage", "TextBabyDucksImage", "TextGuardianImage", "TextPowerBounceImage" })
            {
                string name = banner;
                Resources.Register("Prefabs/AnimationObjects/" + name, () => Sprite(name, null, name).gameObject);
            }
        }

        static void RegisterObstacles()
        {
            Obstacle("rock", 100, 60);
            Obstacle("crate", 100, 280);
            Obstacle("trashcans", 100, 80);
            Obstacle("paintcans", 120, 50);
            Obstacle("propane", 100, 280);
            Tunnel("tunnel", 700);
            Obstacle("arcade", 120, 80);
            Obstacle("fridge", 100, 80);
            Obstacle("sofa", 140, 60);
            Obstacle("vending", 120, 80);
            Tunnel("shorttunnel", 300);
            Resources.Register("Prefabs/Obstacles/golfCart", () =>
            {
                GameObject go = Obj("golfCart", y: Ground + 50, z: -10);
                Add<Obstacle>(go);
                Box(go, 200, 100);
                Sprite("Sprite", go, "golfCart");
                return go;
            });
        }

        /// <summary>A low or tall obstacle standing on the ground.</summary>
        static void Obstacle(string name, float width, float height)
        {
            Resources.Register("Prefabs/Obstacles/" + name, () =>
            {
                GameObject go = Obj(name, y: Ground + height / 2, z: -10, tag: "obstacles");
                Add<Obstacle>(go);
                Box(go, width, height);
                Sprite("Sprite", go, name);
                Sprite("Shadow", go, name + "Shadow");
                Box(Obj("Collider", go), width, height);
                return go;
            });
        }

        /// <summary>A tunnel as long as its row of cans, which runs at y -180, where a ducking Rigby
        /// takes them; its collider reaches from the ground to above any jump.</summary>
        static void Tunnel(string name, float width)
        {
            Resources.Register("Prefabs/Obstacles/" + name, () =>
            {
                GameObject go = Obj(name, y: -180, z: -10, tag: "obstacles");
                Add<Obstacle>(go);
                Box(go, width, 628, 0, 266);
                Sprite("Sprite", go, name);
                Sprite("Shadow", go, name + "Shadow");
                Sprite("Enterance", go, name + "Enterance");
                Box(Obj("Collider", go), width, 628, 0, 266);
                return go;
            });
        }

        static void RegisterCans()
        {
            Can("Green", EnergyCan.ECanType.Green);
            Can("Red", EnergyCan.ECanType.Red);
            Can("White", EnergyCan.ECanType.White);
            Can("Black", EnergyCan.ECanType.Black);
            Can("Yellow", EnergyCan.ECanType.Yellow);
            Can("Purple", EnergyCan.ECanType.Brinjal);
            Can("Brown", EnergyCan.ECanType.None);
            Can("Blue", EnergyCan.ECanType.None);
        }

        static void Can(string colour, EnergyCan.ECanType type)
        {
            string name = colour + "EnergyCan";
            Resources.Register("Prefabs/EnergyCans/" + name, () =>
            {
                GameObject go = Obj(name, z: -9, tag: "Can");
                Box(go, 40, 40);
                Add<EnergyCan>(go).m_eCanType = type;
                Sprite("Background", go, name);
                return go;
            });
        }

        static void RegisterParticles()
        {
            Pieces("RockParticles", ParticleBehaviour.EParticleType.Rock, "rockpiece");
            Pieces("crateparticle", ParticleBehaviour.EParticleType.Crate, "cratepiece");
            Pieces("TrashCanParticles", ParticleBehaviour.EParticleType.Trash, "trashpiece");
            Pieces("PaintCanParticle", ParticleBehaviour.EParticleType.PaintCan, "paintpiece");
            Pieces("ArcadeParticles", ParticleBehaviour.EParticleType.Arcade, "arcadepiece");
            Pieces("BreakingParticles", ParticleBehaviour.EParticleType.Default, "piece");
            Resources.Register("Prefabs/Enviornment/PropaneExplosion", () =>
            {
                GameObject go = Particles("PropaneExplosion", ParticleBehaviour.EParticleType.Propane);
                for (int i = 1; i <= 6; i++) Renderer(Obj("Blast" + i, go, x: i * 20, active: false));
                return go;
            });
            Spinning("FridgeParticle", ParticleBehaviour.EParticleType.Fridge, "FridgeParticleRotation");
            Spinning("VendingParticle", ParticleBehaviour.EParticleType.Vending, "VendingParticleRotation");
            Spinning("SofaParticle", ParticleBehaviour.EParticleType.Sofa, "SofaParticleRotation");
        }

        static GameObject Particles(string name, ParticleBehaviour.EParticleType type)
        {
            GameObject go = Obj(name, z: -10, tag: "ObstacleParticle");
            Add<ParticleBehaviour>(go).m_eParticleType = type;
            return go;
        }

        /// <summary>Debris: five pieces thrown with their own velocity.</summary>
        static void Pieces(string name, ParticleBehaviour.EParticleType type, string piece)
        {
            Resources.Register("Prefabs/Enviornment/" + name, () =>
            {
                GameObject go = Particles(name, type);
                for (int i = 1; i <= 5; i++)
                {
                    GameObject p = Obj(piece + i, go, x: (i - 3) * 15);
                    Add<Rigidbody>(p);
                    Add<OTSprite>(p);
                    Renderer(p);
                }
                return go;
            });
        }

        /// <summary>A large piece that turns by its own clip.</summary>
        static void Spinning(string name, ParticleBehaviour.EParticleType type, string clip)
        {
            Resources.Register("Prefabs/Enviornment/" + name, () =>
            {
                GameObject go = Particles(name, type);
                GameObject piece = Obj("Piece", go);
                Clips(piece, new AnimationClip(clip, 1f));
                Renderer(piece);
                return go;
            });
        }

        static void RegisterMiscellaneous()
        {
            Resources.Register("Prefabs/Enviornment/Background", () =>
            {
                GameObject go = Obj("Background", z: 50);
                foreach (string layer in new[] { "sky", "city", "trees", "path" })
                {
                    GameObject child = Obj(layer, go);
                    Add<OTFilledSprite>(child);
                    Renderer(child);
                }
                return go;
            });
            Resources.Register("Prefabs/Miscellaneous/3DScoreFont", () =>
            {
                GameObject go = Obj("3DScoreFont", z: -15);
                Add<ScoreFont>(go);
                GameObject text = Obj("Text", go);
                Add<TextMesh>(text);
                Clips(text, new AnimationClip("FontAnimation", 1f));
                return go;
            });
            Resources.Register("Prefabs/Miscellaneous/MileTag", () =>
            {
                GameObject go = Obj("MileTag", y: 200, z: -15);
                Label("milelevel", go, "Mile ");
                return go;
            });
        }
    }
}
