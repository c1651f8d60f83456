/*
 * Runs a four-colour panda game as a frame-driven state machine: stateNum selects the main menu
 * (0), local, host and join menus (1 to 3), play (4), final scores (5), credits (6) or how-to-play
 * (7), and editVar opens a value editor drawn on top. Initialize loads every texture and sound,
 * builds the menus and ends with setupForNetwork, which makes four networked players, 20 AIs and
 * the board. The local Start Game item calls setupForSameScreen, which rebuilds moveables with the
 * players first and NUM_OF_AI AIs after them, and Update relies on that order when it casts
 * entries to Player. In play, a player's attack is tested against overlapping pandas, scores
 * change, and pause with pauseTimer and roundNum moves from round to round until endGame.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sce.PlayStation.Core.Audio;

namespace PandaPanic
{
    public class PandaPanic : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// The number of AI pandas in a same-screen game.
        /// </summary>
        private const int NUM_OF_AI = 50;

        /// <summary>
        /// Static and starts true; the local Start Game item sets it to false. Update and Draw use
        /// it to choose between the networked and the same-screen code.
        /// </summary>
        public static bool networkMode = true;
        /// <summary>
        /// The IP editor (editVar 5) replaces this with the typed text, but only when that text is
        /// not empty.
        /// </summary>
        public String hostIP = "localhost";

        public static int randSeed = 0;
        /// <summary>
        /// -1 means no local networked player. Any other value indexes playas, so it must be 0 to 3
        /// once setupForNetwork has built that list.
        /// </summary>
        private static int myIndex = -1;
        private static int msgFreq = 30;

        /// <summary>
        /// Copied from msgFreq when the instance is built, so a later setMsgFreq changes the static
        /// value but not this counter.
        /// </summary>
        private int msgCounter = msgFreq;

        /// <summary>
        /// Four lists of nine textures in the order pink, blue, green, white. setupForNetwork hands
        /// list i to networked player i.
        /// </summary>
        private List<List<Texture2D>> spriteLists = new List<List<Texture2D>>();

        /// <summary>
        /// Writes a static field, so the value is shared by every instance of the class.
        /// </summary>
        public void setMyIndex(int index)
        {
            myIndex = index;
        }

        public void setMsgFreq(int freq)
        {
            msgFreq = freq;
        }

        /// <summary>
        /// Needs playas, which only setupForNetwork creates. dex must be 0 to 3 or the list indexer
        /// throws.
        /// </summary>
        public void setPlayerPos(int dex, float x, float y)
        {
            playas[dex].setPos(x, y);

        }


        public int width;
        public int height;

        private SpriteFont font;
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatchGame;
        private SpriteBatch spriteBatchMenu;
        private Board board;
        private Texture2D background;
        private Texture2D blockTexture;
        /// <summary>
        /// Each colour has nine textures: front, back, left and right walk, death, front, back,
        /// left and right stab. The same references also sit in spriteLists.
        /// </summary>
        private Texture2D pinkPanda, pinkPandaDown, pinkPandaLeft, pinkPandaRight, pinkPandaDead, pinkPandaFrontStab, pinkPandaBackStab, pinkPandaLeftStab, pinkPandaRightStab;
        private Texture2D bluePanda, bluePandaDown, bluePandaLeft, bluePandaRight, bluePandaDead, bluePandaFrontStab, bluePandaBackStab, bluePandaLeftStab, bluePandaRightStab;
        private Texture2D whitePanda, whitePandaDown, whitePandaLeft, whitePandaRight, whitePandaDead, whitePandaFrontStab, whitePandaBackStab, whitePandaLeftStab, whitePandaRightStab;
        private Texture2D greenPanda, greenPandaDown, greenPandaLeft, greenPandaRight, greenPandaDead, greenPandaFrontStab, greenPandaBackStab, greenPandaLeftStab, greenPandaRightStab;
        /// <summary>
        /// The full viewport, set in LoadContent. It is the destination for every full-screen
        /// background and is passed to Board.
        /// </summary>
        private Rectangle mainFrame;
        /// <summary>
        /// The four networked players. myIndex, setPlayerPos and killPlayer all index this list.
        /// </summary>
        private List<Player> playas;
        private GamePadState gamePadState;

        /// <summary>
        /// Keystroke buffer shared by the player-count and IP editors. It is cleared when an editor
        /// closes and on every return to the main menu.
        /// </summary>
        private String temp = "";
        /// <summary>
        /// 0 main menu, 1 local menu, 2 host menu, 3 join menu, 4 playing, 5 final scores, 6
        /// credits, 7 how to play.
        /// </summary>
        private int stateNum = 0;
        /// <summary>
        /// 0 means no editor is open. 1 round time, 2 rounds, 3 player count, 4 AI score, 5 host
        /// IP. Any non-zero value stops menu navigation in Update.
        /// </summary>
        private int editVar = 0;
        /// <summary>
        /// The length handed to every new Timer. It starts at 90, and the editor keeps it between
        /// 15 and 180.
        /// </summary>
        private int timePerPoint;
        /// <summary>
        /// Starts at 2. The player-count editor accepts only values from 1 to 4, which matches the
        /// four player fields.
        /// </summary>
        private int maxPlayers;
        /// <summary>
        /// Rounds in a same-screen game, kept between 1 and 25 by its editor.
        /// </summary>
        private int maxRound = 3;
        /// <summary>
        /// Added to an attacker's score for killing an AI in local mode, or for hitting the wrong
        /// player over the network. Its editor keeps it between -25 and 25, so the default -5 costs
        /// 5 points.
        /// </summary>
        private int aiScore = -5;
        private char tempC;

        private bool darkMode;
        /// <summary>
        /// Chosen at random in Initialize. It picks which of the two menu background textures Draw
        /// uses.
        /// </summary>
        private bool menu2 = false;

        private SoundEffect death;
        private SoundEffect victory;
        private SoundEffect stab;
        private SoundEffect hit;
        private SoundEffect thrust;
        /// <summary>
        /// Replaced by each playNewSong call. Callers dispose the old player first so that only one
        /// track plays at a time.
        /// </summary>
        private BgmPlayer songPlayer;

        /// <summary>
        /// Null until setupForSameScreen runs. After that they are rebuilt every round and keep
        /// their previous score objects.
        /// </summary>
        private Player player1 = null;
        private Player player2 = null;
        private Player player3 = null;
        private Player player4 = null;

        /// <summary>
        /// Position bounds used by detectCollision: the viewport size minus the size of a player
        /// texture.
        /// </summary>
        private int maxX;
        private int minX;
        private int maxY;
        private int minY;

        /// <summary>
        /// While pause is set, the same-screen game counts pauseTimer down one step per frame and
        /// then starts the next round or ends the game.
        /// </summary>
        private bool pause;
        private int pauseTimer;
        private int roundNum;

        

        /// <summary>
        /// In same-screen play, entries 0 to maxPlayers-1 are the Player objects and the AIs
        /// follow. Update casts those first entries to Player, so this order must be kept. After
        /// setupForNetwork the list holds only AIs.
        /// </summary>
        List<Moveable> moveables;
        // A mixed List of all objects on the screen.
        List<Entity> entities;

        Random rand;

        /// <summary>
        /// Rebuilt whenever timePerPoint may have changed, because the length is passed only to the
        /// Timer constructor.
        /// </summary>
        Timer time;
        Menu mainMenu, hostMenu, joinMenu, localMenu;

        /// <summary>
        /// The 960 by 544 back buffer matches the upper bounds of the random spawn positions in
        /// setupForSameScreen.
        /// </summary>
        public PandaPanic()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 960;
            graphics.PreferredBackBufferHeight = 544;
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// The order of steps matters here: all textures and spriteLists must be filled before
        /// setupForNetwork reads them. That method also calls base.Initialize, which is what runs
        /// LoadContent.
        /// </summary>
        protected override void Initialize()
        {
            /* ---===INITIALIZING THE GAME MECHANISMS AND MUSIC---=== */
            new Font(Content.Load<SpriteFont>("text"));

            moveables = new List<Moveable>();
            pause = false;

            // Music starts before the menus, so the menu screens already have a track playing.
            playNewSong();

            Random ran = new Random();
            // ran.Next(1, 3) returns 1 or 2, so menu2 is true about half the time.
            if (ran.Next(1, 3) > 1)
                menu2 = true;

            timePerPoint = 90;
            maxPlayers = 2;

            font = Content.Load<SpriteFont>("text");

            mainMenu = new Menu("");
            localMenu = new Menu("Local Game");
            hostMenu = new Menu("Host Networked Game");
            joinMenu = new Menu("Join Networked Game");

            // Each item callback receives the pressed button and acts only on A. Opening an editor
            // just sets editVar; Draw then shows the editor and reads the D-pad until B is
            // pressed.
            localMenu.AddMenuItem("Time (Per Round)", b => { if (b == Buttons.A) editVar = 1; });
            localMenu.AddMenuItem("Rounds (Per Game)", b => { if (b == Buttons.A) editVar = 2; });
            localMenu.AddMenuItem("AI (Points per Kill)", b => { if (b == Buttons.A) editVar = 4; });
            // networkMode must be false before setupForSameScreen, so that the next Update takes
            // the same-screen branch. setupForSameScreen already sets stateNum to 4 and creates a
            // new Timer, which time.reset() then resets.
            localMenu.AddMenuItem("Start Game", b =>
            { 
                if (b == Buttons.A)
                {
                    networkMode = false;
                    setupForSameScreen();
                    time.reset();
                    pause = false;
                    stateNum = 4;
                    // Play always begins at round 1. The pause branch in Update counts up from
                    // here until it reaches maxRound.
                    roundNum = 1;
                }
            });
            localMenu.AddMenuItem("Back", b =>
            {
                if (b == Buttons.A)
                {
                    stateNum = 0;
                }
            });

            mainMenu.AddMenuItem("Local Game", b =>
            {
                if (b == Buttons.A)
                {
                    stateNum = 1;
                }
            });
            mainMenu.AddMenuItem("Credits", b =>
            {
                if (b == Buttons.A)
                {
                    stateNum = 6;
                }
            });
            mainMenu.AddMenuItem("How to Play", b =>
            {
                if (b == Buttons.A)
                {
                    stateNum = 7;
                }
            });

            hostMenu.AddMenuItem("Time (Per Round)", b => { if (b == Buttons.A) editVar = 1; });
            hostMenu.AddMenuItem("Rounds (To Win)", b => { if (b == Buttons.A) editVar = 2; });
            hostMenu.AddMenuItem("Max Players", b => { if (b == Buttons.A) editVar = 3; });
            // A new Timer is built here so that an edited round time takes effect. The old song is
            // disposed before playNewSong starts a new one.
            hostMenu.AddMenuItem("Start Game", b =>
            {
                if (b == Buttons.A)
                {
                    time = new Timer(font, new Vector2(300, 10), timePerPoint);
                    // The setDarkOff calls run only outside network mode and need all four player
                    // fields to be filled.
                    if (!darkMode && !networkMode)
                    {
                        player1.setDarkOff();
                        player2.setDarkOff();
                        player3.setDarkOff();
                        player4.setDarkOff();
                    }
                    stateNum = 4;
                    songPlayer.Dispose();
                    playNewSong(); 
                }  
            });
            hostMenu.AddMenuItem("Back", b =>
            {
                if (b == Buttons.A)
                {
                    stateNum = 0;
                }
            });

            // Sets editVar to 5, which opens the digit-and-dot IP editor in Draw.
            joinMenu.AddMenuItem("IP (of host)", b => { if (b == Buttons.A) editVar = 5; });
            joinMenu.AddMenuItem("Join", b =>
            {
                if (b == Buttons.A)
                {
                    // Same start sequence as the host menu: a new Timer, state 4 and a new song.
                    time = new Timer(font, new Vector2(300, 10), timePerPoint);
                    if (!darkMode && !networkMode)
                    {
                        player1.setDarkOff();
                        player2.setDarkOff();
                        player3.setDarkOff();
                        player4.setDarkOff();
                    }
                    stateNum = 4;
                    songPlayer.Dispose();
                    playNewSong();
                }
            });
            joinMenu.AddMenuItem("Back", b =>
            {
                if (b == Buttons.A)
                {
                    stateNum = 0;
                }
            });

            // The block texture is passed to Board when the field is generated.
            blockTexture = Content.Load<Texture2D>("Textures\\GrassPixel");

            // Scales the playback volume of every SoundEffect, including the death, hit and stab
            // sounds below.
            SoundEffect.MasterVolume = 0.001f;

            death = Content.Load<SoundEffect>("Music\\death_converted");

            victory = Content.Load<SoundEffect>("Music\\victory_converted");

            thrust = Content.Load<SoundEffect>("Music\\thrust_converted");

            stab = Content.Load<SoundEffect>("Music\\stab_converted");

            hit = Content.Load<SoundEffect>("Music\\hit_converted");


            // Each list is filled in the same order: front walk, back walk, left, right, dead,
            // front stab, back stab, left stab, right stab. setupForNetwork reads indexes 0 to 8
            // in that order.
            List<Texture2D> pinkSprites = new List<Texture2D>();
            pinkSprites.Add(pinkPanda = Content.Load<Texture2D>("Textures\\PinkPandaFrontWalk1"));
            pinkSprites.Add(pinkPandaDown = Content.Load<Texture2D>("Textures\\PinkPandaBackWalk1"));
            pinkSprites.Add(pinkPandaLeft = Content.Load<Texture2D>("Textures\\PinkPandaSideWalkLeft1"));
            pinkSprites.Add(pinkPandaRight = Content.Load<Texture2D>("Textures\\PinkPandaSideWalkRight1"));
            pinkSprites.Add(pinkPandaDead = Content.Load<Texture2D>("Textures\\PinkPandaDeathLeftSide"));
            pinkSprites.Add(pinkPandaFrontStab = Content.Load<Texture2D>("Textures\\PinkFrontStab"));
            pinkSprites.Add(pinkPandaBackStab = Content.Load<Texture2D>("Textures\\PinkBackStab"));
            pinkSprites.Add(pinkPandaLeftStab = Content.Load<Texture2D>("Textures\\PinkPandaSideViewStabLeft1"));
            pinkSprites.Add(pinkPandaRightStab = Content.Load<Texture2D>("Textures\\PinkPandaSideViewStabRight1"));

            /* ---===HERE ARE THE GREEN SPRITES/TEXTURES REF FOR ALL CHARACTERS===--- */
            List<Texture2D> greenSprites = new List<Texture2D>();
            greenSprites.Add(greenPanda = Content.Load<Texture2D>("Textures\\GreenPandaFrontWalk1"));
            greenSprites.Add(greenPandaDown = Content.Load<Texture2D>("Textures\\GreenPandaBackWalk1"));
            greenSprites.Add(greenPandaLeft = Content.Load<Texture2D>("Textures\\GreenPandaSideWalkLeft1"));
            greenSprites.Add(greenPandaRight = Content.Load<Texture2D>("Textures\\GreenPandaSideWalkRight1"));
            greenSprites.Add(greenPandaDead = Content.Load<Texture2D>("Textures\\GreenPandaDeathLeftSide"));
            greenSprites.Add(greenPandaFrontStab = Content.Load<Texture2D>("Textures\\GreenFrontStab"));
            greenSprites.Add(greenPandaBackStab = Content.Load<Texture2D>("Textures\\GreenBackStab"));
            greenSprites.Add(greenPandaLeftStab = Content.Load<Texture2D>("Textures\\GreenPandaSideViewStabLeft1"));
            greenSprites.Add(greenPandaRightStab = Content.Load<Texture2D>("Textures\\GreenPandaSideViewStabRight1"));

            /* ---===HERE ARE THE BLUE SPRITES/TEXTURES REF FOR ALL CHARACTERS===--- */
            List<Texture2D> blueSprites = new List<Texture2D>();
            blueSprites.Add(bluePanda = Content.Load<Texture2D>("Textures\\BluePandaFrontWalk1"));
            blueSprites.Add(bluePandaDown = Content.Load<Texture2D>("Textures\\BluePandaBackWalk1"));
            blueSprites.Add(bluePandaLeft = Content.Load<Texture2D>("Textures\\BluePandaSideWalkLeft1"));
            blueSprites.Add(bluePandaRight = Content.Load<Texture2D>("Textures\\BluePandaSideWalkRight1"));
            blueSprites.Add(bluePandaDead = Content.Load<Texture2D>("Textures\\BluePandaDeathLeftSide"));
            blueSprites.Add(bluePandaFrontStab = Content.Load<Texture2D>("Textures\\BlueFrontStab"));
            blueSprites.Add(bluePandaBackStab = Content.Load<Texture2D>("Textures\\BlueBackStab"));
            blueSprites.Add(bluePandaLeftStab = Content.Load<Texture2D>("Textures\\BluePandaSideViewStabLeft1"));
            blueSprites.Add(bluePandaRightStab = Content.Load<Texture2D>("Textures\\BluePandaSideViewStabRight1"));

            List<Texture2D> whiteSprites = new List<Texture2D>();
            whiteSprites.Add(whitePanda = Content.Load<Texture2D>("Textures\\WhitePandaFrontWalk1"));
            whiteSprites.Add(whitePandaDown = Content.Load<Texture2D>("Textures\\WhitePandaBackWalk1"));
            whiteSprites.Add(whitePandaLeft = Content.Load<Texture2D>("Textures\\WhitePandaSideWalkLeft1"));
            whiteSprites.Add(whitePandaRight = Content.Load<Texture2D>("Textures\\WhitePandaSideWalkRight1"));
            whiteSprites.Add(whitePandaDead = Content.Load<Texture2D>("Textures\\WhitePandaDeathLeftSide"));
            whiteSprites.Add(whitePandaFrontStab = Content.Load<Texture2D>("Textures\\WhiteFrontStab"));
            whiteSprites.Add(whitePandaBackStab = Content.Load<Texture2D>("Textures\\WhiteBackStab"));
            whiteSprites.Add(whitePandaLeftStab = Content.Load<Texture2D>("Textures\\WhitePandaSideViewStabLeft1"));
            whiteSprites.Add(whitePandaRightStab = Content.Load<Texture2D>("Textures\\WhitePandaSideViewStabRight1"));

            // Adding order sets the networked colours: playas[0] pink, [1] blue, [2] green, [3]
            // white.
            spriteLists.Add(pinkSprites);
            spriteLists.Add(blueSprites);
            spriteLists.Add(greenSprites);
            spriteLists.Add(whiteSprites);
            // Must run last: it reads spriteLists and the colour fields filled above, and it calls
            // base.Initialize.
            setupForNetwork();
        }

        private Texture2D MakeTexture(string image)
        {
            return null;
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Runs through base.Initialize, so it runs again each time setupForSameScreen calls
            // base.Initialize. spriteBatchMenu is created in the setup methods, not here.
            spriteBatchGame = new SpriteBatch(GraphicsDevice);

            background = Content.Load<Texture2D>("Textures\\GameBackground");
            // The rectangle is taken from the viewport at load time, so every full-screen draw
            // covers the whole back buffer.
            mainFrame = new Rectangle(0, 0,
                     GraphicsDevice.Viewport.Width,
                     GraphicsDevice.Viewport.Height);
            
        
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
           
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Cached in a field because Draw also reads it for Back, B and the D-pad in the
            // editors.
            gamePadState = GamePad.GetState(PlayerIndex.One);

            #region Exit Conditions

            // Escape quits from any state.
            KeyboardState keyState = Keyboard.GetState();
            if (keyState.IsKeyDown(Keys.Escape))
            {
                Exit();
            } 

            #endregion
            // Entities are updated every frame, in menus as well as in play.
            foreach (Entity e in entities)
            {
                e.update();
            }
            // Menus navigate only while editVar is 0, so when an editor is open the D-pad changes
            // the value instead of moving the cursor.
            if (stateNum == 0 && editVar == 0)
                mainMenu.Navigate(Keyboard.GetState(), GamePad.GetState(PlayerIndex.One), gameTime);
            else if (stateNum == 1 && editVar == 0)
                localMenu.Navigate(Keyboard.GetState(), GamePad.GetState(PlayerIndex.One), gameTime);
            else if (stateNum == 2 && editVar == 0)
                hostMenu.Navigate(Keyboard.GetState(), GamePad.GetState(PlayerIndex.One), gameTime);
            else if (stateNum == 3 && editVar == 0)
                joinMenu.Navigate(Keyboard.GetState(), GamePad.GetState(PlayerIndex.One), gameTime);
            else if (stateNum == 4)
            {
                // Networked play: entities and AIs move, and only the local player at myIndex is
                // hit-tested.
                if (networkMode)
                {
                    foreach (Entity e in entities)
                    {
                        e.update();
                    }
                    foreach (Moveable player in moveables)
                    {
                        player.update();
                    }
                    // Without a local index (-1), nothing is hit-tested; only movement and the
                    // timer run.
                    if (myIndex != -1)
                    {
                        Player myPlayer = playas[myIndex];
                        // After setupForNetwork, moveables holds only AIs. Only the first living
                        // AI the local player overlaps is killed in a frame, because of the break.
                        foreach (Moveable other in moveables)
                        {
                            if (myPlayer.bounds.Intersects(other.bounds))
                            {
                                if (myPlayer.attacking)
                                {

                                    // Types 0 to 3 choose the matching death texture. Setting type
                                    // to 5 afterwards means the dead AI matches none of those
                                    // branches again.
                                    if (other.GetType() == typeof(AI) && ((AI)other).dead == false)
                                    {
                                        if (((AI)other).dead == false && other.type == 0)
                                            other.texture = (pinkPandaDead);
                                        else if (((AI)other).dead == false && other.type == 1)
                                            other.texture = (bluePandaDead);
                                        else if (((AI)other).dead == false && other.type == 2)
                                            other.texture = (greenPandaDead);
                                        else if (((AI)other).dead == false && other.type == 3)
                                            other.texture = (whitePandaDead);
                                        // The AI is marked dead and its speed set to zero, so it
                                        // stays where it fell.
                                        other.type = 5;
                                        ((AI)other).dead = true;
                                        ((AI)other).speed.X = 0;
                                        ((AI)other).speed.Y = 0;
                                        // Sets the type of the first entry in moveables to 0.
                                        moveables.First().type = 0;
                                        // In network mode an AI kill calls reduceScore with no
                                        // argument, while same-screen play adds aiScore.
                                        myPlayer.reduceScore();
                                        myPlayer.stopAttacking();
                                        break;
                                    }
                                }
                            }
                        }
                        // A hit on the assigned target adds the timer's current value, so an
                        // earlier kill in a round earns more. A hit on any other living player
                        // adds aiScore, which is -5 by default, and kills that player as well.
                        foreach (Player target in playas)
                        {
                            if (!target.Equals(myPlayer))
                            {
                                if (myPlayer.bounds.Intersects(target.bounds))
                                {
                                    if (myPlayer.attacking)
                                    {
                                        if (myPlayer.target == target && target.playerIsAlive)
                                        {
                                            target.playerIsAlive = false;
                                            target.texture = (whitePandaDead);
                                            myPlayer.increaseScore(time.getTime());
                                        }
                                        else if (myPlayer.target != target && target.playerIsAlive)
                                        {	//If the target does not equal the attack, should take away points.
                                            myPlayer.increaseScore(aiScore);
                                            target.playerIsAlive = false;
                                            target.texture = (whitePandaDead);
                                        }
                                        pause = true;
                                        pauseTimer = 100;
                                        myPlayer.stopAttacking();
                                    }
                                }
                            }
                        }
                        // The attack is cleared after all tests, so an attack is hit-tested for
                        // only one frame.
                        myPlayer.stopAttacking();
                    }
                    foreach (Entity e in entities)
                    {
                        e.update();
                    }
                    if (myIndex != -1)
                    {
                        playas[myIndex].update();
                    }
                    time.update(gameTime);

                    base.Update(gameTime);
                    // When the timer falls below 0.1 it is reset and a new song starts, so
                    // networked rounds run back to back without a pause.
                    if (time.getTime() < .1)
                    {
                        time.reset();
                        songPlayer.Dispose();
                        playNewSong();
                    }
                }
                else
                {
                    // Same-screen play while no pause is running.
                    if (!pause)
                    {
                        foreach (Entity e in entities)
                        {
                            e.update();
                        }
                        foreach (Moveable player in moveables)
                        {
                            player.update();
                        }
                        // moveables[i] is cast to Player, which holds only because
                        // setupForSameScreen adds the players before the AIs. The inner loop also
                        // visits the attacker itself; neither branch below matches it.
                        for (int i = 0; i < maxPlayers; i++)
                        {
                            foreach (Moveable player in moveables)
                            {
                                if (moveables[i].bounds.Intersects(player.bounds))
                                {
                                    if (((Player)moveables[i]).attacking)
                                    {
                                        // The exact type test means only AI objects take this
                                        // branch; the attacker gains aiScore for the kill.
                                        if (player.GetType() == typeof(AI) && ((AI)player).dead == false)
                                        {
                                            if (((AI)player).dead == false && player.type == 0)
                                                player.texture = (pinkPandaDead);
                                            else if (((AI)player).dead == false && player.type == 1)
                                                player.texture = (bluePandaDead);
                                            else if (((AI)player).dead == false && player.type == 2)
                                                player.texture = (greenPandaDead);
                                            else if (((AI)player).dead == false && player.type == 3)
                                                player.texture = (whitePandaDead);
                                            player.type = 5;
                                            ((AI)player).dead = true;
                                            ((AI)player).speed.X = 0;
                                            ((AI)player).speed.Y = 0;
                                            //Play death noise
                                            hit.Play();
                                            death.Play();
                                            // Sets the type of the first entry in moveables, which
                                            // in same-screen play is player1, to 0.
                                            moveables.First().type = 0;
                                            ((Player)moveables[i]).increaseScore(aiScore);
                                        }
                                        else if (player.GetType() == typeof(Player) && !player.Equals(moveables[i]))
                                        {
                                            // Hitting the assigned living target kills it and adds
                                            // the timer's current value. Hitting a different
                                            // living player costs 25 points and leaves that player
                                            // alive.
                                            if (((Player)moveables[i]).target == player && player.playerIsAlive)
                                            {
                                                player.playerIsAlive = false;
                                                player.texture = (whitePandaDead);
                                                hit.Play();
                                                death.Play();
                                                stab.Play();
                                                ((Player)moveables[i]).increaseScore(time.getTime());
                                            }
                                            else if (((Player)moveables[i]).target != player && player.playerIsAlive)
                                            {	//If the target does not equal the attack, should take away points.
                                                ((Player)moveables[i]).reduceScore(25);
                                            }
                                            // Runs whenever an attacking player overlaps another
                                            // player, even one already dead, so any such contact
                                            // ends the round.
                                            pauseGame();
                                        }
                                    }
                                }
                            }
                        }
                        // Attacks are cleared through the player fields rather than through
                        // moveables, using the same maxPlayers count.
                        if (maxPlayers == 1)
                            player1.stopAttacking();
                        if (maxPlayers == 2)
                        {
                            player1.stopAttacking();
                            player2.stopAttacking();
                        }
                        if (maxPlayers == 3)
                        {
                            player1.stopAttacking();
                            player2.stopAttacking();
                            player3.stopAttacking();
                        }
                        if (maxPlayers == 4)
                        {
                            player1.stopAttacking();
                            player2.stopAttacking();
                            player3.stopAttacking();
                            player4.stopAttacking();
                        }

                        foreach (Entity e in entities)
                        {
                            e.update();
                        }

                        time.update(gameTime);

                        base.Update(gameTime);
                        // A timeout also ends the round through pauseGame, so a round ends either
                        // on a player hit or when time runs out.
                        if (time.getTime() < .1)
                        {
                            pauseGame();
                        }
                    }
                    else
                    {
                        // The pause lasts the 100 frames set by pauseGame. Then setupForSameScreen
                        // rebuilds the board and players for the next round. With maxRound 3,
                        // roundNum goes 1, 2, 3, and the pause after round 3 calls endGame.
                        if (pause == true)
                        {
                            if (pauseTimer > 0)
                            {
                                pauseTimer--;
                            }
                            else if (roundNum < maxRound)
                            {
                                setupForSameScreen();
                                songPlayer.Dispose();
                                playNewSong();
                                roundNum++;
                                pause = false;
                            }
                            else
                            {
                                endGame();
                            }
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// State 5 makes Draw show the final scores. The players keep their scores until B is
        /// pressed there.
        /// </summary>
        private void endGame()
        {
            stateNum = 5;
        }

        /// <summary>
        /// Each active player's own pause flag is set as well. The cast assumes the first
        /// maxPlayers entries are players.
        /// </summary>
        private void pauseGame()
        {
            pauseTimer = 100;
            pause = true;
            for (int i = 0; i < maxPlayers; i++)
            {
                ((Player)moveables[i]).pause = true;
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Background textures are loaded inside Draw every frame. The ContentManager returns
            // the already loaded asset for a name it has seen before.
            if (stateNum == 0)
            {
                spriteBatchMenu.Begin();
                if (menu2)
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU2"), mainFrame);
                else
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU"), mainFrame);
                mainMenu.DrawMenu(spriteBatchMenu, graphics.GraphicsDevice.Viewport.Width, font);
                spriteBatchMenu.End();
            }
            else if (stateNum == 1)
            {
                // The local, host and join menus reuse mainMenu.DrawBG for the shared background.
                spriteBatchMenu.Begin();
                if (menu2)
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU2"), mainFrame);
                else
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU"), mainFrame);
                localMenu.DrawMenu(spriteBatchMenu, graphics.GraphicsDevice.Viewport.Width, font);
                spriteBatchMenu.End();
            }
            else if (stateNum == 2)
            {
                spriteBatchMenu.Begin();
                if (menu2)
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU2"), mainFrame);
                else
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU"), mainFrame);
                hostMenu.AddString(spriteBatchMenu, font, "1 Player Total", new Vector2(10, 10));
                hostMenu.DrawMenu(spriteBatchMenu, graphics.GraphicsDevice.Viewport.Width, font);
                spriteBatchMenu.End();
            }
            else if (stateNum == 3)
            {
                spriteBatchMenu.Begin();
                if (menu2)
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU2"), mainFrame);
                else
                    mainMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FINAL_MENU"), mainFrame);
                joinMenu.DrawMenu(spriteBatchMenu, graphics.GraphicsDevice.Viewport.Width, font);
                spriteBatchMenu.End();
            }
            // Draw order sets what is on top: the background, then entities, then moveables, then
            // networked players, then the timer, the round label and the scores.
            if (stateNum == 4)
            {
                GraphicsDevice.Clear(Color.BurlyWood);
                spriteBatchGame.Begin();

                spriteBatchGame.Draw(background, mainFrame, Color.White);
                foreach (Entity e in entities)
                {
                    e.draw(gameTime, spriteBatchGame);
                }
                foreach (Moveable player in moveables)
                {
                    player.draw(gameTime, spriteBatchGame);
                }
                // Networked players are drawn only once a local index has been set.
                if (myIndex > -1) // Draw networked player objects
                {
                    if (networkMode)
                    {
                        foreach (Player player in playas)
                        {
                            player.draw(gameTime, spriteBatchGame);
                        }
                    }
                }

                time.draw(gameTime, spriteBatchGame);
                drawRound(gameTime, spriteBatchGame);
                // Local scores always include player1 and player2; player3 and player4 are added
                // as maxPlayers allows.
                if (!networkMode)
                {
                    player1.drawScore(gameTime, spriteBatchGame);
                    player2.drawScore(gameTime, spriteBatchGame);
                    if (maxPlayers >= 3)
                        player3.drawScore(gameTime, spriteBatchGame);
                    if (maxPlayers >= 4)
                        player4.drawScore(gameTime, spriteBatchGame);
                }
                // Back during play returns to the main menu. It is read here from the state cached
                // in Update. The scores are zeroed because the next setupForSameScreen passes
                // these score objects on to the rebuilt players.
                if (gamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    time.reset();
                    editVar = 0;
                    stateNum = 0;
                    roundNum = 0;
                    player1.score.score = 0;
                    player2.score.score = 0;
                    if (maxPlayers >= 3)
                        player3.score.score = 0;
                    if (maxPlayers >= 4)
                        player4.score.score = 0;
                    temp = "";
                }
                spriteBatchGame.End();
            }
            else if (stateNum == 5)
            {
                spriteBatchMenu.Begin();
                // The winner screen needs a strict leader. With two players, a tie shows the draw
                // screen; with three or four, any tie for the top score does. Example: scores 10,
                // 10 and 5 show the draw screen. With maxPlayers 1, no background is drawn.
                if (maxPlayers == 2)
                {
                    if (player1.score.score > player2.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScorePink"), mainFrame);
                    else if (player1.score.score == player2.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreDraw"), mainFrame);
                    else
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreGreen"), mainFrame);
                }
                if (maxPlayers == 3)
                {
                    if (player1.score.score > player2.score.score && player1.score.score > player3.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScorePink"), mainFrame);
                    else if (player2.score.score > player1.score.score && player2.score.score > player3.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreGreen"), mainFrame);
                    else if (player3.score.score > player2.score.score && player3.score.score > player1.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreBlue"), mainFrame);
                    else
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreDraw"), mainFrame);
                }
                if (maxPlayers == 4)
                {
                    if (player1.score.score > player2.score.score && player1.score.score > player3.score.score && player1.score.score > player4.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScorePink"), mainFrame);
                    else if (player2.score.score > player1.score.score && player2.score.score > player3.score.score && player2.score.score > player4.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreGreen"), mainFrame);
                    else if (player3.score.score > player2.score.score && player3.score.score > player1.score.score && player3.score.score > player4.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreBlue"), mainFrame);
                    else if (player4.score.score > player2.score.score && player4.score.score > player1.score.score && player4.score.score > player3.score.score)
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreWhite"), mainFrame);
                    else
                        joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\FinalScoreDraw"), mainFrame);
                }
                
                // The colour labels follow the local sprite sets: player1 pink, player2 green,
                // player3 blue, player4 white.
                spriteBatchMenu.DrawString(font, "Player 1 (Pink) Score: " + (player1.score.score), new Vector2(290, 120), Color.White);
                spriteBatchMenu.DrawString(font, "Player 2 (Green) Score: " + (player2.score.score), new Vector2(290, 170), Color.White);
                if (maxPlayers >= 3)
                    spriteBatchMenu.DrawString(font, "Player 3 (Blue) Score: " + (player3.score.score), new Vector2(290, 220), Color.White);
                if (maxPlayers >= 4)
                    spriteBatchMenu.DrawString(font, "Player 4 (White) Score: " + (player4.score.score), new Vector2(290, 270), Color.White);
                spriteBatchMenu.DrawString(font, "Press o To Return \nTo The Main Menu", new Vector2(10, 10), Color.White);
                // B resets the timer, the round and the scores in the same way as Back during
                // play, then returns to the main menu.
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    time.reset();
                    editVar = 0;
                    stateNum = 0;
                    roundNum = 0;
                    player1.score.score = 0;
                    player2.score.score = 0;
                    if (maxPlayers >= 3)
                        player3.score.score = 0;
                    if (maxPlayers >= 4)
                        player4.score.score = 0;
                    temp = "";
                }
                spriteBatchMenu.End();
            }
            else if (stateNum == 6)
            {
                spriteBatchMenu.Begin();
                // Credits and how-to-play are fixed images; B returns to the main menu.
                joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\credit"), mainFrame);
                spriteBatchMenu.DrawString(font, "Press o To Return \nTo The Main Menu", new Vector2(10, 10), Color.Red);
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    editVar = 0;
                    stateNum = 0;
                }
                spriteBatchMenu.End();
            }
            else if (stateNum == 7)
            {
                spriteBatchMenu.Begin();
                joinMenu.DrawBG(spriteBatchMenu, Content.Load<Texture2D>("Textures\\HowToPlay"), mainFrame);
                spriteBatchMenu.DrawString(font, "Press o To Return \nTo The Main Menu", new Vector2(10, 10), Color.Red);
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    editVar = 0;
                    stateNum = 0;
                }
                spriteBatchMenu.End();
            }

            // The editors run in Draw after the screen for the current state, so they appear on
            // top of it. The sleep blocks the game thread for 50 ms each frame, so a held D-pad
            // direction changes the value at most about 20 times a second.
            if (editVar == 1)
            {
                Thread.Sleep(50);
                // The value rises only while it is below 180 and falls only while it is above 15,
                // so it stays between 15 and 180.
                if ((gamePadState.DPad.Right == ButtonState.Pressed || gamePadState.DPad.Up == ButtonState.Pressed) && timePerPoint < 180)
                    timePerPoint++;
                else if ((gamePadState.DPad.Left == ButtonState.Pressed || gamePadState.DPad.Down == ButtonState.Pressed) && timePerPoint > 15)
                    timePerPoint--;
                spriteBatchMenu.Begin();
                hostMenu.AddString(spriteBatchMenu, font, "(o to go back) Current Time: " + timePerPoint, new Vector2(50, 500));
                spriteBatchMenu.End();
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                    editVar = 0;
            }
            if (editVar == 2)
            {
                Thread.Sleep(50);
                // Keeps maxRound between 1 and 25 in the same way.
                if ((gamePadState.DPad.Right == ButtonState.Pressed ||
                    gamePadState.DPad.Up == ButtonState.Pressed) &&
                    maxRound < 25)
                    maxRound++;
                else if ((gamePadState.DPad.Left == ButtonState.Pressed ||
                    gamePadState.DPad.Down == ButtonState.Pressed) &&
                    maxRound > 1)
                    maxRound--;
                spriteBatchMenu.Begin();
                hostMenu.AddString(spriteBatchMenu, font, "(o to go back) Current Rounds: " + maxRound, new Vector2(50, 500));
                spriteBatchMenu.End();
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                    editVar = 0;
            }
            // The key value cast to char is kept only if it is 48 to 57, which appends the top-row
            // digit keys. Only the first pressed key is read each frame, and the 110 ms sleep
            // limits repeats while a key is held.
            if (editVar == 3)
            {
                Thread.Sleep(110);
                if (Keyboard.GetState().GetPressedKeys().GetLength(0) > 0)
                {
                    tempC = (char)Keyboard.GetState().GetPressedKeys()[0];
                    if (tempC > 47 && tempC < 58)
                        temp = temp + tempC;
                }
                spriteBatchMenu.Begin();
                hostMenu.AddString(spriteBatchMenu, font, "(o to go back) Current Players: " + maxPlayers + " New Players: ", new Vector2(10, 400));
                hostMenu.AddString(spriteBatchMenu, font, temp, new Vector2(570, 400));
                spriteBatchMenu.End();
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    // On B, the buffer is applied only if it parses to 1 to 4. Example: "3" sets
                    // maxPlayers to 3, while "7" or "12" leaves it unchanged. The buffer is
                    // cleared either way.
                    if (temp.Length > 0 && Int32.Parse(temp) <= 4 && Int32.Parse(temp) > 0)
                        maxPlayers = Int32.Parse(temp);
                    editVar = 0;
                    temp = "";
                }
            }
            if (editVar == 4)
            {
                Thread.Sleep(50);
                // Keeps aiScore between -25 and 25.
                if ((gamePadState.DPad.Right == ButtonState.Pressed ||
                    gamePadState.DPad.Up == ButtonState.Pressed) &&
                    aiScore < 25)
                    aiScore++;
                else if ((gamePadState.DPad.Left == ButtonState.Pressed ||
                    gamePadState.DPad.Down == ButtonState.Pressed) &&
                    aiScore > -25)
                    aiScore--;
                spriteBatchMenu.Begin();
                hostMenu.AddString(spriteBatchMenu, font, "(o to go back) Current AI Score: " + aiScore, new Vector2(50, 500));
                spriteBatchMenu.End();
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                    editVar = 0;
            }
            // Same keystroke buffer as the player-count editor, but key code 190 also appends a
            // dot.
            if (editVar == 5)
            {
                Thread.Sleep(110);
                if (Keyboard.GetState().GetPressedKeys().GetLength(0) > 0)
                {
                    tempC = (char)Keyboard.GetState().GetPressedKeys()[0];
                    if (tempC > 47 && tempC < 58)
                        temp = temp + tempC;
                    if (tempC == 190)
                        temp = temp + '.';
                }
                spriteBatchMenu.Begin();
                hostMenu.AddString(spriteBatchMenu, font, "(o to go back) Current IP: " + hostIP + " New IP: ", new Vector2(10, 400));
                hostMenu.AddString(spriteBatchMenu, font, temp, new Vector2(540, 400));
                spriteBatchMenu.End();
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    // An empty buffer leaves hostIP as it was.
                    if (temp.Length > 0)
                        hostIP = temp;
                    editVar = 0;
                    temp = "";
                }
            }
        }

        private void drawRound(GameTime gameTime, SpriteBatch spriteBatchGame)
        {
            // Reads its font through Font.getFont() rather than the font field.
            spriteBatchGame.DrawString(Font.getFont().font,
                "Round#: " + (roundNum), new Vector2(400, 10), Color.White);
        }

        protected void playNewSong()
        {
            Random rand = new Random();
            // rand.Next(1, 11) returns 1 to 10, which selects one of ten numbered tracks.
            String s = "Application\\Music\\" + (rand.Next(1, 11) + ".mp3");
            songPlayer = new Bgm(s).CreatePlayer();
            songPlayer.Loop = true;
            songPlayer.Play();
            // Volume is set after Play and then adjusted by track: the path of track 6 contains
            // "6", so it plays at 0.2. Tracks 9 and 10 play at 1.0. Every other track plays at
            // 0.4.
            songPlayer.Volume = 0.4f;
            if (s.Contains("6"))
            {
                songPlayer.Volume = 0.2f;
            }
            if (s.Contains("9") || s.Contains("10"))
            {
                songPlayer.Volume = 1.0f;
            }
        }

        /// <summary>
        /// Establishes the connections
        /// </summary>
        private void setupForNetwork()
        {

            // Only builds objects; nothing in this method opens a connection. moveables is
            // replaced with a list that will hold only AIs.
            moveables = new List<Moveable>();
            // A 1x1 white texture is passed to every Player and AI.
            Texture2D pixel = new Texture2D(graphics.GraphicsDevice, 1, 1);
            pixel.SetData<Color>(new Color[1] { Color.White});

            playas = new List<Player>();
            for (int i = 0; i < 4; i++)
            {
                // Each player starts at a random position between 0 and 399 with the pink texture.
                // initSprites below gives each player its own colour.
                Player player = new Player(pinkPanda, new Vector2(new Random().Next(400), new Random().Next(400)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel);
                playas.Add(player);
            }
            for (int i = 0; i < 4; i++)
            {
                playas[i].initSprites(
                    spriteLists[i][0],
                    spriteLists[i][1],
                    spriteLists[i][2],
                    spriteLists[i][3],
                    spriteLists[i][4],
                    spriteLists[i][5],
                    spriteLists[i][6],
                    spriteLists[i][7],
                    spriteLists[i][8]
                    );
            }
            // Targets form one ring: 0→1→2→3→0.
            for (int i = 0; i < playas.Count; i++)
            {
                playas[i].setTarget(playas[(i + 1) % playas.Count]);
            }

            /* ---===MAKING THE FONT FOR THIS GAME===--- */
            font = Content.Load<SpriteFont>("text");
            new Font(font);
            time = new Timer(font, new Vector2(300, 10), timePerPoint);
            // Runs LoadContent, so background and mainFrame are set before the Board below uses
            // them.
            base.Initialize();
            entities = new List<Entity>();
            rand = new Random();
            // Each AI gets a random type from 0 to 3 and all four colour sets, so its type alone
            // decides how it looks.
            for (int i = 0; i < 20; i++)
            {
                AI ai = new AI(pixel, rand, new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height));
                ai.type = rand.Next(4);
                ai.initPinkSprites(pinkPanda, pinkPandaDown, pinkPandaLeft, pinkPandaRight, pinkPandaDead);
                ai.initGreenSprites(greenPanda, greenPandaDown, greenPandaLeft, greenPandaRight, greenPandaDead);
                ai.initBlueSprites(bluePanda, bluePandaDown, bluePandaLeft, bluePandaRight, bluePandaDead);
                ai.initWhiteSprites(whitePanda, whitePandaDown, whitePandaLeft, whitePandaRight, whitePandaDead);
                moveables.Add(ai);
            }

            // The bounds use the size of playas[0]'s current texture.
            maxX = graphics.GraphicsDevice.Viewport.Width - playas[0].getTexture().Width;
            minX = 0;
            maxY = graphics.GraphicsDevice.Viewport.Height - playas[0].getTexture().Height;
            minY = 0;
            // The board is added to entities before AddtoEntities is given the same list.
            board = new Board(background, new Vector2(0, 0), mainFrame, blockTexture, rand);
            board.generateField();
            entities.Add(board);
            board.AddtoEntities(entities);

            // Create a SpriteBatch, which can be used to draw textures
            spriteBatchMenu = new SpriteBatch(GraphicsDevice);
            time = new Timer(font, new Vector2(300, 10), timePerPoint);

            // Ends on the main menu.
            stateNum = 0;
        }

        /// <summary>
        /// Runs at the start of every same-screen round. It builds new players at random spots from
        /// 0 to 959 by 0 to 543 and passes any previous score object on to them.
        /// </summary>
        private void setupForSameScreen()
        {
            moveables = new List<Moveable>();
            Texture2D pixel = new Texture2D(graphics.GraphicsDevice, 1, 1);
            pixel.SetData<Color>(new Color[1] { Color.White});
            
            if (maxPlayers >= 1)
            {
                if (player1 == null)
                    player1 = new Player(pinkPanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel);
                else
                    player1 = new Player(pinkPanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel, player1.score);
                player1.initPinkSprites(pinkPanda, pinkPandaDown, pinkPandaLeft, pinkPandaRight, pinkPandaDead, pinkPandaBackStab, pinkPandaFrontStab,pinkPandaLeftStab,pinkPandaRightStab);
            }
            if (maxPlayers >= 2)
            {
                if (player2 == null)
                    player2 = new Player(greenPanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel);
                else
                    player2 = new Player(greenPanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel, player2.score);
                // Players 2 to 4 get explicit pad indexes.
                player2.setPlayerNum(PlayerIndex.Two);
                player2.initGreenSprites(greenPanda, greenPandaDown, greenPandaLeft, greenPandaRight, greenPandaDead, greenPandaBackStab, greenPandaFrontStab, greenPandaLeftStab, greenPandaRightStab);
            }
            if (maxPlayers >= 3)
            {
                if (player3 == null)
                    player3 = new Player(bluePanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel);
                else
                    player3 = new Player(bluePanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel, player3.score);
                player3.setPlayerNum(PlayerIndex.Three);
                player3.initBlueSprites(bluePanda, bluePandaDown, bluePandaLeft, bluePandaRight, bluePandaDead, bluePandaBackStab, bluePandaFrontStab,bluePandaLeftStab,bluePandaRightStab);
            }
            if (maxPlayers >= 4)
            {
                if (player4 == null)
                    player4 = new Player(whitePanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel);
                else
                    player4 = new Player(whitePanda, new Vector2(new Random().Next(0, 960), new Random().Next(0, 544)), new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), pixel, player4.score);
                player4.setPlayerNum(PlayerIndex.Four);
                player4.initWhiteSprites(whitePanda, whitePandaDown, whitePandaLeft, whitePandaRight, whitePandaDead, whitePandaBackStab, whitePandaFrontStab,whitePandaLeftStab,whitePandaRightStab);
            }
            // Every branch gives each player a target other than itself. player1Target, in 2..4,
            // picks player1's target. The reroll loop then keeps player2's target in a range that
            // yields a consistent pairing: either two mutual pairs or one four-player ring. For
            // example, case 2 with player2Target1 = 4 gives the ring 1→2→4→3→1.
            if (maxPlayers == 4)
            {
                Random random = new Random();
                int player1Target = random.Next(2, 5);
                switch (player1Target)
                {
                    case 2:
                        player1.setTarget(player2);
                        // random.Next(1, 5) returns 1..4, and the loop rejects 2, so player2Target1
                        // ends up as 1, 3 or 4. Each of those three values has its own branch below.
                        int player2Target1 = random.Next(1, 5);
                        while (player2Target1 == 2)
                            player2Target1 = random.Next(1, 5);
                        if (player2Target1 == 1)
                        {
                            player2.setTarget(player1);
                            player3.setTarget(player4);
                            player4.setTarget(player3);
                        }
                        else if (player2Target1 == 3)
                        {
                            player2.setTarget(player3);
                            player3.setTarget(player4);
                            player4.setTarget(player1);
                        }
                        else
                        {
                            player2.setTarget(player4);
                            player3.setTarget(player1);
                            player4.setTarget(player3);
                        }
                        break;
                    case 3:
                        player1.setTarget(player3);
                        // Here 2 and 3 are rejected, so player2Target2 is 1 or 4. The else branch
                        // therefore covers exactly player2Target2 == 4.
                        int player2Target2 = random.Next(1, 5);
                        while (player2Target2 == 3 || player2Target2 == 2)
                            player2Target2 = random.Next(1, 5);
                        if (player2Target2 == 1)
                        {
                            player2.setTarget(player1);
                            player3.setTarget(player4);
                            player4.setTarget(player2);
                        }
                        else
                        {
                            player2.setTarget(player4);
                            player3.setTarget(player2);
                            player4.setTarget(player1);
                        }
                        break;
                    case 4:
                        player1.setTarget(player4);
                        // Here 2 and 4 are rejected, so player2Target3 is 1 or 3. The else branch
                        // therefore covers exactly player2Target3 == 3.
                        int player2Target3 = random.Next(1, 5);
                        while (player2Target3 == 4 || player2Target3 == 2)
                            player2Target3 = random.Next(1, 5);
                        if (player2Target3 == 1)
                        {
                            player2.setTarget(player1);
                            player3.setTarget(player2);
                            player4.setTarget(player3);
                        }
                        else
                        {
                            player2.setTarget(player3);
                            player3.setTarget(player2);
                            player4.setTarget(player1);
                        }
                        break;
                }
            }
            else if (maxPlayers == 3)
            {
                Random random = new Random();
                // random.Next(2, 4) returns 2 or 3, so the switch always hits a case. Both cases form
                // a three-player ring in opposite directions, so no one targets themselves.
                int player1Target = random.Next(2, 4);
                switch (player1Target)
                {
                    case 2:
                        player1.setTarget(player2);
                        player2.setTarget(player3);
                        player3.setTarget(player1);
                        break;
                    case 3:
                        player1.setTarget(player3);
                        player2.setTarget(player1);
                        player3.setTarget(player2);
                        break;
                }
            }
            else if (maxPlayers == 2)
            {
                player1.setTarget(player2);
                player2.setTarget(player1);
            }

            // Calls base.Initialize again, which reruns LoadContent.
            time = new Timer(font, new Vector2(300, 10), timePerPoint);
            base.Initialize();
            entities = new List<Entity>();
            rand = new Random();
            // The players are added first so that moveables[0..maxPlayers-1] are Player objects,
            // as Update's casts require.
            if (maxPlayers == 1)
                moveables.Add(player1);
            if (maxPlayers == 2)
            {
                moveables.Add(player1);
                moveables.Add(player2);
            }
            if (maxPlayers == 3)
            {
                moveables.Add(player1);
                moveables.Add(player2);
                moveables.Add(player3);
            }
            if (maxPlayers == 4)
            {
                moveables.Add(player1);
                moveables.Add(player2);
                moveables.Add(player3);
                moveables.Add(player4);
            }
            
            // Gives player1 a random type from 0 to 3 after it has been added.
            player1.type = (rand.Next(4));
            for (int i = 0; i < NUM_OF_AI; i++)
            {
                AI ai = new AI(pixel, rand, new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height));
                ai.type = rand.Next(4);
                ai.initPinkSprites(pinkPanda, pinkPandaDown, pinkPandaLeft, pinkPandaRight, pinkPandaDead);
                ai.initGreenSprites(greenPanda, greenPandaDown, greenPandaLeft, greenPandaRight, greenPandaDead);
                ai.initBlueSprites(bluePanda, bluePandaDown, bluePandaLeft, bluePandaRight, bluePandaDead);
                ai.initWhiteSprites(whitePanda, whitePandaDown, whitePandaLeft, whitePandaRight, whitePandaDead);
                moveables.Add(ai);
            }

            // The bounds use player1's texture size.
            maxX = graphics.GraphicsDevice.Viewport.Width - player1.getTexture().Width;
            minX = 0;
            maxY = graphics.GraphicsDevice.Viewport.Height - player1.getTexture().Height;
            minY = 0;
            // player1 is also added to entities, so the entity update and draw loops reach it as
            // well.
            entities.Add(player1);

            board = new Board(background, new Vector2(0, 0), mainFrame, blockTexture, rand);
            board.generateField();
            entities.Add(board);
            board.AddtoEntities(entities);

            // Create a SpriteBatch, which can be used to draw textures
            spriteBatchMenu = new SpriteBatch(GraphicsDevice);
            time = new Timer(font, new Vector2(300, 10), timePerPoint);

            // The same state that the Start Game item sets.
            stateNum = 4;
        }

        /// <summary>
        /// index points into playas. The white death texture is used for every colour.
        /// </summary>
        public void killPlayer(int index)
        {
            playas[index].playerIsAlive = false;
            playas[index].texture = whitePandaDead;
        }

        /// <summary>
        /// index points into moveables and must name an AI, or the cast throws
        /// InvalidCastException. In network mode moveables holds only AIs, so the index maps to
        /// them directly.
        /// </summary>
        public void killAi(int index)
        {
            AI ai = (AI)moveables[index];
            ai.playerIsAlive = false;
            ai.dead = true;
            ai.speed.X = 0;
            ai.speed.Y = 0;
            ai.type = 5;
            ai.texture = whitePandaDead;
        }

        /// <summary>
        /// Keeps every entity inside minX..maxX and minY..maxY. An entity past the right or bottom
        /// edge is moved 8 pixels inside it; for example, with maxX 900, an X of 905 becomes 892.
        /// Past the top edge it goes to minY + 5. The networked playas[0] is checked only against
        /// the right edge and moved to maxX - 10.
        /// </summary>
        private void detectCollision()
        {
            foreach (Entity e in entities)
            {
                if (e.getPos().X > maxX)
                {
                    e.setPos(maxX - 8, e.getPos().Y);
                }
                if (e.getPos().X < minX)
                {
                    e.setPos(minX, e.getPos().Y);
                }
                if (e.getPos().Y > maxY)
                {
                    e.setPos(e.getPos().X, maxY - 8);
                }
                if (e.getPos().Y < minY)
                {
                    e.setPos(e.getPos().X, minY + 5);
                }
            }
            if (myIndex > -1)
            {
                if (playas[0].getPos().X > maxX)
                {
                    playas[0].setPos(maxX - 10, playas[0].getPos().Y);
                }
            }
        }


    }
}
