/*
 * Builds one level of a block-and-terrain puzzle and runs its physics. The constructor picks a
 * builder by level number, and the builder fills public lists of blocks, pegs, mountains, water
 * spouts and notes and sets the size, start point, title and door. Static Load must run first,
 * because every builder reads the static viewport and textures. After building, SettleBlocks steps
 * the physics until blocks rest and stores each block's starting snapshot. The year methods age
 * mountains, resettle blocks and append snapshots, which FindNearestIC, RemoveICsUpTo and
 * SetICForIndex look up, trim and restore by one shared index.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace PrototypeGame02
{
    /// <summary>
    /// Level state lives in public lists that the simulation methods change in place, but
    /// OneStepSimAndTest can swap whole Block objects inside the blocks list, so code that holds a
    /// Block should reread the list rather than keep the reference.
    /// </summary>
    class Levels
    {
        /// <summary>
        /// Filled by the builders. The simulation, snapshot and draw methods all walk this list by
        /// index, so its order sets both collision-resolution order and draw depth.
        /// </summary>
        public List<Block> blocks = new List<Block>();
        /// <summary>
        /// Pegs get no forces or Verlet steps here; OneStepSim only calls their relax routine
        /// against touching blocks.
        /// </summary>
        public List<Peg> pegs = new List<Peg>();
        /// <summary>
        /// Aged by the year methods and snapshotted by SeveralYearSim, with each mountain's
        /// InitialCoditions list indexed the same way as the blocks' lists.
        /// </summary>
        public List<Mountain> mountains = new List<Mountain>();
        public List<Waterdrop> waterdrops = new List<Waterdrop>();
        public List<Water> waterchunks = new List<Water>();
        /// <summary>
        /// Each spout is updated every frame by Update, and HundredYearSim runs a separate water
        /// pass from each one.
        /// </summary>
        public List<WaterSpout> waterspout = new List<WaterSpout>();
        /// <summary>
        /// Journal notes, drawn first in Draw with their own depth sequence.
        /// </summary>
        public List<Note> note = new List<Note>();

        /// <summary>
        /// Shared textures set by Load. Builders pass these statics into constructors, so a level
        /// built before Load would get null textures.
        /// </summary>
        public static Texture2D background, backgroundMoss, blocksprite, blockspriteMoss,
               spriteSheet, doorsprite, notesprite, mountainsprite = null,
       mountainspriteMoss = null, mountainSkinny, mountainWide, mountainCorner,
                mountainUniform, pipesprite, waterSprite;


        /// <summary>
        /// Stored by Load; the textures themselves are loaded directly from the content argument.
        /// </summary>
        static ContentManager LevelContentManager;
              
        /// <summary>
        /// Exit doorway that each numbered builder assigns. DrawBackground and DrawDoor both call
        /// Door.Draw, so drawing needs a level built from a matched number.
        /// </summary>
        public Doorway Door;

        /// <summary>
        /// Set by Load and given to every peg, mountain, spout, note and door. Builders also size
        /// their levels from its width and height.
        /// </summary>
        static Viewport ViewPort;

        /// <summary>
        /// Level extent in pixels as a multiple of the viewport. It is passed to blocks and spouts,
        /// and DrawBackground uses it to decide how many screen-sized tiles to draw.
        /// </summary>
        public Vector2 levelSize;       
        /// <summary>
        /// Start point chosen by each builder, usually a little above and right of that level's
        /// first pegged block.
        /// </summary>
        public Vector2 initPos;

        /// <summary>
        /// Display name set by each builder; it stays null if the level number matched no case.
        /// </summary>
        public String levelTitle;

        // Source rectangles on the sprite sheets
        private Rectangle inputSheetRect = new Rectangle(207, 115, 232, 62); // The block (for traction)
        /// <summary>
        /// Used as the source rectangle for every mountain, whichever of the skinny, wide or
        /// uniform textures the mountain draws.
        /// </summary>
        private Rectangle mountainSkinnyRect = new Rectangle(30, 74, 753, 280);
        /// <summary>
        /// Source rectangle for every spout's pipe texture.
        /// </summary>
        private Rectangle pipeRect = new Rectangle(0, 0, 115, 158);
        /// <summary>
        /// Source rectangle used with notesprite for every note.
        /// </summary>
        private Rectangle boxRect = new Rectangle(16, 78, 307, 168);

        // Sub-rectangles of the peg image
        private Rectangle pegRect = new Rectangle(0, 0, 13, 13);
        /// <summary>
        /// Source rectangle on doorsprite for every door.
        /// </summary>
        private Rectangle doorRect = new Rectangle(1, 1, 26, 29);

        /// <summary>
        /// Fills the lists by calling exactly one builder. Numbers 1 to 10 and 99 have builders.
        /// Any other number leaves every list empty, Door and levelTitle null and levelSize zero.
        /// Load must already have run, because each builder reads the static ViewPort and textures.
        /// </summary>
        public Levels(int levelnum)
        {
            switch (levelnum)
            {
                case 1: Level1(); break;
                case 2: Level2(); break;
                case 3: Level3(); break;
                case 4: Level4(); break;
                case 5: Level5(); break;
                case 6: Level6(); break;
                case 7: Level7(); break;
                case 8: Level8(); break;
                case 9: Level9(); break;
                case 10: Level10(); break;

                // 99 is the only number outside 1–10 that builds anything.
                case 99: LevelX1(); break;
            }
        }

        // This function simulates the level for up to 300 time steps, attempting to "settle" blocks.
        public void SettleBlocks()
        {
            // Each pass is a full physics step that also reports whether every interacting, active
            // block came to rest. The first such pass ends the loop, so an already stable level
            // costs one step, and a level that never settles stops after 300.
            for (int i = 0; i < 300; i++)
            {
                var equilibrium = OneStepSimAndTest();
                if (equilibrium)
                {
                    break;
                }
            }
            // Now update copies
            foreach (Block b in blocks )
            {
                // Clearing first makes the settled state the single snapshot, at index 0, which is
                // also the index FindNearestIC returns when no year matches. Mountains get no
                // snapshot here; only the blocks' lists are reset.
                b.InitialCoditions.Clear();

                // This uses the block's own age as the year of its starting state. Copies of the
                // arrays are saved, as in SeveralYearSim, so later steps leave this state as it was.
                BlockIC NewIC = new BlockIC(b.age, (Vector2[])b.pos.Clone(), (Vector2[])b.prevpos.Clone(), (Vector2[])b.prevvel.Clone(), b.size);
                b.InitialCoditions.Add(NewIC);

            }
        }

        /// <summary>
        /// Single-screen level made of rows of blocks each held by two pegs, a rotated stack near
        /// the door, three mountains and two notes.
        /// </summary>
        private void Level1()
        {
            // Shown to the player as the level name through the public field.
            levelTitle = "Aiding and Abetting";
            // Exactly one screen in each direction, so DrawBackground draws a single tile.
            levelSize = new Vector2(ViewPort.Width, ViewPort.Height);
            initPos = new Vector2(50, 400);


            int x;
            int y;


            // 1st block
            x = 35;
            y = 280;

            // Peg offsets follow one pattern used across the builders. For a 70×30 block at (x,
            // y), the pegs sit at x ± 30 and y + 20: 30 is half the 70 width less half the 10-wide
            // peg, and 20 is half the 30 height plus half the 10-tall peg.
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            // The trailing false goes to the Block constructor on these rows. Blocks added without
            // it, like the rotated ones below, use the constructor's shorter form.
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // 2nd block
            x = 105;
            // x advances by 70, one block width, so the first row's blocks sit at 35, 105 and 175
            // with edges meeting.
            y = 280;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // 3rd block
            x = 175;
            y = 280;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // 4th block
            blocks.Add(new Block(new Vector2(650, 345), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(68, 30)));

            // Centres are 413 − 345 = 68 apart, one 68-long block, so the two quarter-turned
            // blocks line up end to end.
            blocks.Add(new Block(new Vector2(650, 413), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(68, 30)));


            blocks.Add(new Block(new Vector2(595, 400), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 70)));


            // 215-wide slab held by the two pegs below at 842 and 675 (742 + 100 and 742 − 67),
            // both 19 below its y of 296.
            blocks.Add(new Block(new Vector2(742, 296), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(215, 30), false));
            pegs.Add(new Peg(new Vector2(842, 315), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(675, 315), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));

            // 5th block
            x = 235;
            y = 380;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // 6th block
            x = 175;
            // The 6th to 8th blocks form another 70-spaced row at y 180, at x 175, 245 and 315.
            y = 180;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));
            
            // 7th block
            x = 245;
            y = 180;


            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // 8th block
            x = 315;
            y = 180;


            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));


            // 9th block
            x = 385;
            // The 9th and 10th blocks pair up at y 100, at x 385 and 455. Note 2 sits 30 above the
            // 10th block's left neighbour at (470, 70).
            y = 100;


            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));


            // 10th block
            x = 455;
            y = 100;


            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));




            // Left Mountain

            mountains.Add(new Mountain(new Vector2(610, 620), 0.69813174f, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(300, 150), 0.015f, new Vector2(0, -0.2f), 0));




            // Right Mountain

           mountains.Add(new Mountain(new Vector2(300, 550), 3.6651917f, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(300, 150), 0.04f, new Vector2(0, 0.2f), 0, false));


            // Far Right Mountain

            mountains.Add(new Mountain(new Vector2(400, 500), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(900, 100), 0.0f, new Vector2(1, -1), 0));



            // Door
            Door = new Doorway(new Vector2(730, 410), ViewPort, doorsprite, doorRect, new Vector2(60, 80));

            // Note 1
            note.Add(new Note(new Vector2(100f, 435f), ViewPort, notesprite, boxRect, new Vector2(25f, 25f), "Journal Entry 1\n\nMy first day in the Eternal Prison.  I found some writing material placed in a lockbox in my cell.  I plan to use it to write about my time here.\n\nI was given a life sentence, but I hope to be out much sooner than that. It seems I have support on the outside. During my processing, one of the prison guards whispered to me that he left something for me in my cell; something that could help me escape.\n\n", "1"));


            // Note 2
            note.Add(new Note(new Vector2(470, 70), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 2\n\nI found the device the prison guard was talking about. The device appears to have the incredible ability to transport its user in time.\n\nThere was a note attached to the package indicating how to use the device, apparently from the person trying to help me,''This tool will allow you to travel across many earth-years. You must use it to escape this prison; you have work to do on the outside.''\n\n", "machine"));
       }

        /// <summary>
        /// Two screens wide, with pegged blocks at both ends and a mountain set between them.
        /// </summary>
        private void Level2()
        {
            levelTitle = "Sedition";
            // Twice the viewport width, so DrawBackground draws two columns of tiles.
            levelSize = new Vector2(2 * ViewPort.Width, ViewPort.Height);
            // Start point (50, 250) is 30 above the first block at y 280.
            initPos = new Vector2(50, 250);


            int x;
            int y;


            // 1st block
            x = 35;
            y = 280;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // 2nd block
            x = 1000;
            // Blocks 2 to 4 step right to left at y 150 in steps of 140 (1000, 860, 720). That
            // leaves a 70-wide gap, one block width, between neighbours.
            y = 150;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // 3rd block
            x = 860;
            y = 150;

            // This block and its pegs drop the trailing false argument that blocks 1, 2 and 5
            // pass.
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            // 4th block
            x = 720;
            y = 150;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            // 5th block
            x = 580;
            y = 100;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));




            // 6th block       
            x = 1630;
            // y is set only here. Blocks 7 and 8 below reuse it, so all three sit at y 200, at x
            // 1630, 1560 and 1490.
            y = 200;
            
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));


            // 7th block
            x = 1560;
            // y still holds 200 from the 6th block.
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));


            // 8th block
            x = 1490;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // Other Blocks
            blocks.Add(new Block(new Vector2(900, 345), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(200, 40))); // Elevate Level


            // Left Mountain
            mountains.Add(new Mountain(new Vector2(-100, 450), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(450, 100), 0.01f, new Vector2(1, 0), 0, false));

            // Center Mountain
            mountains.Add(new Mountain(new Vector2(600, 450), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(450, 100), 0, new Vector2(-1, 0), 0));

            // Right Mountain
            mountains.Add(new Mountain(new Vector2(1875, 900), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(1800, 1000), 0, new Vector2(1, -1), -0.001f));

            // Far Right Mountain
            mountains.Add(new Mountain(new Vector2(800, -900), (float)Math.PI / 4f, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(1000, 1000), 0.03f, new Vector2(0, 1), 0));
          






            // The Door
            Door = new Doorway(new Vector2(1630, 145), ViewPort, doorsprite, doorRect, new Vector2(60, 80));




            // Note 3
            note.Add(new Note(new Vector2(50f, 390f), ViewPort, notesprite, boxRect, new Vector2(25f, 25f), "Journal Entry 3\n\nFound another box with some food, water, and some details regarding the use of the time travel device. The note warns me that I cannot use the time travel device to warp into a solid object. It also advises me that there will be times when I'll have to jump and time travel in midair to avoid warping into solid objects."
 
                
                +
            "\n\nThe device has allowed me to travel to a time where the natural shifting of this planet's landscape, presumably due to plate tectonics, compromised my cell sufficiently to allow me to escape.  I am hopeful that I can use the device to escape from the prison, but this may not be easy.  I was placed in the deepest level of the cell due to gravity of my crime - writing the truth.\n\n", "3"));


            // Note 4
            note.Add(new Note(new Vector2(400f, 390f), ViewPort, notesprite, boxRect, new Vector2(25f, 25f), "Journal Entry 4\n\nI was hoping to simply travel forward in time long enough so that the walls of this prison would disintegrate around me, but the latest message I found indicates that I can't travel that far in the future. My use of this device will have to be more subtle than that.  I may even have to travel backward in time to navigate this labyrinth.", "4"));


            // Note 5
            note.Add(new Note(new Vector2(580f, 75f), ViewPort, notesprite, boxRect, new Vector2(25f, 25f), "Journal Entry 5\n\nSomeone left me a book by Mencken with the following quote underlined: ''The most dangerous man to any government is the man who is able to think things out... without regard to the prevailing superstitions and taboos. Almost inevitably he comes to the conclusion that the government he lives under is dishonest, insane, intolerable.''", "5"));

        }
      
        /// <summary>
        /// Level 1.6 screens wide with a cave of tilted mountains, a staircase of pegged blocks and
        /// a bridge of slabs toward the door.
        /// </summary>
        private void Level3()
        {
            levelTitle = "Zeitgeist";
            // The (int) cast drops the fraction: a width of 1001 gives 1601.6, stored as 1601.
            levelSize = new Vector2((int)(1.6 * ViewPort.Width), ViewPort.Height);
            // Start point (50, 370) is 30 above the first block at (35, 400).
            initPos = new Vector2(50, 370);


            int x;
            int y;
            x = 35;
            y = 400;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // x and y anchor a group: a quarter-turned 138-long block at (650, 379) and a 215-wide
            // slab at (x + 122, y − 90) = (772, 289).
            x = 650;
            y = 379;
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(138, 30))); // Goes Down


            blocks.Add(new Block(new Vector2(x + 122, y - 90), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(215, 30)));
            // Pegs sit 70 right of and 97 left of the slab centre, 26 below it: (842, 315) and
            // (675, 315) for x 650.
            pegs.Add(new Peg(new Vector2(x + 122 + 70, y - 64), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x + 122 - 97, y - 64), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));

            // Moving x by 216, one more than the 215 slab width, repeats the slab and its pegs to
            // the right with a 1-pixel gap; the new slab is at (988, 289).
            x = 650 + 216;
            y = 379;
            blocks.Add(new Block(new Vector2(x + 122, y - 90), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(215, 30)));
            pegs.Add(new Peg(new Vector2(x + 122 + 70, y - 64), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x + 122 - 97, y - 64), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));

            // A second shift of 216 puts the next quarter-turned block at (1082, 379).
            x = 650 + 216 + 216;
            y = 379;
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(138, 30)));


            blocks.Add(new Block(new Vector2(x + 122, y - 90), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(215, 30))); // Goes Down

            // Only the left peg is added for this last slab, at (1082 + 122 − 97, 315) = (1107,
            // 315).
            pegs.Add(new Peg(new Vector2(x + 122 - 97, y - 64), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));

            blocks.Add(new Block(new Vector2(580, 425), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(50, 50), false)); // Elevate


            // Left Mountain
            mountains.Add(new Mountain(new Vector2(866, 650), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(400, 30), 0.01f, new Vector2(0, -1), 0));



            // Center Mountain
            mountains.Add(new Mountain(new Vector2(1350, 510f), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(400, 100), 0.001f, new Vector2(1, 0), 0));
            

            
            // Slanted Mountain
            mountains.Add(new Mountain(new Vector2(920, 620), (float)Math.PI / 4, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(400, 100), 0.0069f, new Vector2(1, 0), 0));
           

            ///////////////////////////// Cave

            mountains.Add(new Mountain(new Vector2(150, 500), -1.6580628f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(100, 30), 0, new Vector2(1, -1), 0.001f, false));
            // Cave walls are near-upright mountains with tilts in radians: −1.658 is about −95°,
            // −1.484 about −85°, −1.710 about −98° and −1.728 about −99°.
            mountains.Add(new Mountain(new Vector2(240, 500), -1.4835299f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(100, 30), 0, new Vector2(1, -1), -0.0005f, false));
            mountains.Add(new Mountain(new Vector2(360, 500), -1.7104228f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(100, 30), 0.001f, new Vector2(0, 1), 0.002f, false));
            mountains.Add(new Mountain(new Vector2(470, 500), -1.727876f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(100, 30), 0, new Vector2(1, -1), -0.004f, false));


            // Staircase of four pegged blocks. Each step moves 70 left and 30 up, one block width
            // and height, going from (260, 345) to (50, 255).
            x = 260;
            y = 345;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));


            x = 190;
            y = 315;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));


            x = 120;
            y = 285;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            x = 50;
            y = 255;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));

            // An upper row climbs left to right at (190, 140), (340, 120) and (490, 100), each 150
            // along and 20 higher. Note 6 rests 30 above the last one.
            x = 190;
            y = 140;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));



            x = 340;
            y = 120;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));



            x = 490;
            y = 100;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f), false));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30), false));


            // Note 6
            note.Add(new Note(new Vector2(490f, 70f), ViewPort, notesprite, boxRect, new Vector2(25f, 25f), "Journal Entry 6\n\nAs I open the latest lockbox and remove the supplies inside, I can't help but wonder again how I ended up here.  My writing must have evoked many questions that no one wanted to think about.\n\nIt was so clear to everyone else.  We were invaded by an outside force and had to defend ourselves.  Everyone had to pitch in and do their part.  No one could question: Where are the ships going?  How many casualties have there been?  How long will this war last?  But I questioned.  I questioned publicly, and my questions brought me here.\n\n", "6"));
       

            // Far Right Mountain
            mountains.Add(new Mountain(new Vector2(1100, 500f), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(1100, 100), 0f, new Vector2(1, -1), 0));
           


            // The Door
            Door = new Doorway(new Vector2(740, 420), ViewPort, doorsprite, doorRect, new Vector2(60, 80));

        }
     
        /// <summary>
        /// Level three screens wide: a start block, one mid-level block with Note 7, tilted skinny
        /// mountains, and a row of eight blocks under the door and Note 8.
        /// </summary>
        private void Level4()
        {
            levelTitle = "Retribution";
            // Three times the viewport width, giving three tile columns in DrawBackground.
            levelSize = new Vector2(3 * ViewPort.Width, ViewPort.Height);
            initPos = new Vector2(50, 120);


            int x;
            int y;



            // 1st block
            x = 35;
            y = 150;

            // These pegs and blocks use the shorter Peg and Block forms without the trailing
            // false. Every later builder does the same, except for the two final blocks of level
            // 10.
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            // Blocks on the right
            for (int i = 0; i < 8; i++)
            {
                // Eight blocks at x 2000, 2070, … up to 2000 + 7 × 70 = 2490, with edges touching,
                // each on its own pair of pegs. The door at x 2485 stands over the last one.
                x = 2000 + i * 70;
                y = 250;

                pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
                pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
                blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            }


            // 10th block
            x = 250;
            y = 190;


            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            // Note 7
            note.Add(new Note(new Vector2(250, 160), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 7\n\nI found another note offering further insight into time travel, ''You will have to master jumping and activating the time travel device in midair to make your way through this chamber.\n\n''Note that you may use the time device as often as you like, and don't be concerned about running into past or future versions of yourself. Each jump backward in time can take you to a different (yet quite similar) universe, often one in which you are not even in this prison.''\n\n", "7"));


            // Mountains
            // Left Mountain
            mountains.Add(new Mountain(new Vector2(400, 450), -1.3962635f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(300, 300), 0.01f, new Vector2(0, 1), 0));

            // Center Mountain
            mountains.Add(new Mountain(new Vector2(800, 550), -1.6580628f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(300, 200), 0.01f, new Vector2(0, -1), 0));



            // Slanted Mountain
            mountains.Add(new Mountain(new Vector2(1100, 450f), -1.5358897f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(600, 100), 0.05f, new Vector2(0, 1), 0.0f));
       
            // −1.43117 rad is about −82°. Its neighbours tilt about −80°, −88° and −76°, so every
            // mountain here is a little off upright.
            mountains.Add(new Mountain(new Vector2(1300, 350f), -1.43117f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(1000, 100), 0.02f, new Vector2(0, 1), 0.0f));
       

            // Far Right Mountain
            mountains.Add(new Mountain(new Vector2(1600, 850f), -1.3264502f, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(800, 200), 0.05f, new Vector2(0, -1), 0));
       

            mountains.Add(new Mountain(new Vector2(1800, 550f), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(800, 200), 0.02f, new Vector2(0, -1), 0));

         
            // The Door
            Door = new Doorway(new Vector2(2485, 200), ViewPort, doorsprite, doorRect, new Vector2(60, 80));



            // Note 8
            note.Add(new Note(new Vector2(2100, 220), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 8\n\nThe latest lockbox contained a message that says, ''It may seem that everyone has abandoned you, but take heart.  You have powerful friends that are committed to your cause.''\n\nThis person writes as if he knows the details of my circumstance.  Marked as a dissident, no one would associate with me.  Even before I was convicted, my friends and colleagues turned their backs on me.  There's someone out there that does support me, though: the person that sent me this time travel device.  I need to discover who it was.\n\n", "8"));

        }
       
        /// <summary>
        /// Level 1.5 screens wide that adds three water spouts and the first blocks tilted at
        /// arbitrary angles.
        /// </summary>
        private void Level5()
        {
            levelTitle = "Liquidation";
            // 1.5 × width, with the fraction dropped by the (int) cast.
            levelSize = new Vector2((int)(1.5f * ViewPort.Width), ViewPort.Height);
            initPos = new Vector2(50, 120);


            int x;
            int y;
            // Angle in whole degrees. Each use converts it with Math.PI * angle / 180.
            int angle;

            x = 40;
            y = 150;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            x = 340;
            y = 90;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            x = 235;
            y = 145;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            // Block 1000, 150
            x = 1000;
            y = 150;
            angle = 45;
            // Peg position built from four terms: a length-35 term, a length-15 term at right
            // angles to it, and two length-5 terms along those same two directions. For angle 45
            // at (1000, 150), this peg lands near (978.8, 185.4). The next line flips both
            // 5-terms, giving about (992.9, 185.4), and the third flips the 35-term, giving about
            // (1035.4, 142.9).
            pegs.Add(new Peg(new Vector2(x, y) - new Vector2(35 * (float)Math.Cos(Math.PI * angle / 180), -35 * (float)Math.Sin(Math.PI * angle / 180)) - new Vector2(-15 * (float)Math.Sin(Math.PI * angle / 180), -15 * (float)Math.Cos(Math.PI * angle / 180)) + new Vector2(-5 * (float)Math.Sin(Math.PI * angle / 180), -5 * (float)Math.Cos(Math.PI * angle / 180)) + new Vector2(-5 * (float)Math.Cos(Math.PI * angle / 180), 5 * (float)Math.Sin(Math.PI * angle / 180)), (float)Math.PI * angle / 180, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x, y) - new Vector2(35 * (float)Math.Cos(Math.PI * angle / 180), -35 * (float)Math.Sin(Math.PI * angle / 180)) - new Vector2(-15 * (float)Math.Sin(Math.PI * angle / 180), -15 * (float)Math.Cos(Math.PI * angle / 180)) - new Vector2(-5 * (float)Math.Sin(Math.PI * angle / 180), -5 * (float)Math.Cos(Math.PI * angle / 180)) - new Vector2(-5 * (float)Math.Cos(Math.PI * angle / 180), 5 * (float)Math.Sin(Math.PI * angle / 180)), (float)Math.PI * angle / 180, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));

            pegs.Add(new Peg(new Vector2(x, y) + new Vector2(35 * (float)Math.Cos(Math.PI * angle / 180), -35 * (float)Math.Sin(Math.PI * angle / 180)) - new Vector2(-15 * (float)Math.Sin(Math.PI * angle / 180), -15 * (float)Math.Cos(Math.PI * angle / 180)) - new Vector2(-5 * (float)Math.Sin(Math.PI * angle / 180), -5 * (float)Math.Cos(Math.PI * angle / 180)) + new Vector2(-5 * (float)Math.Cos(Math.PI * angle / 180), 5 * (float)Math.Sin(Math.PI * angle / 180)), (float)Math.PI * angle / 180, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));


            // The block gets the same rotation as its pegs, 45° or about 0.785 rad.
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), (float)Math.PI * angle / 180, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            // Block 1000, 220
            x = 1000;
            y = 220;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            // Block 825, 405
            x = 825;
            y = 405;
            // Same construction at −25°, but the first peg takes the 35-term with a plus sign. The
            // three pegs come out near (857.0, 431.0), (789.4, 410.4) and (843.7, 435.8).
            angle = -25;
            pegs.Add(new Peg(new Vector2(x, y) + new Vector2(35 * (float)Math.Cos(Math.PI * angle / 180), -35 * (float)Math.Sin(Math.PI * angle / 180)) - new Vector2(-15 * (float)Math.Sin(Math.PI * angle / 180), -15 * (float)Math.Cos(Math.PI * angle / 180)) + new Vector2(-5 * (float)Math.Sin(Math.PI * angle / 180), -5 * (float)Math.Cos(Math.PI * angle / 180)) - new Vector2(-5 * (float)Math.Cos(Math.PI * angle / 180), 5 * (float)Math.Sin(Math.PI * angle / 180)), (float)Math.PI * angle / 180, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x, y) - new Vector2(35 * (float)Math.Cos(Math.PI * angle / 180), -35 * (float)Math.Sin(Math.PI * angle / 180)) - new Vector2(-15 * (float)Math.Sin(Math.PI * angle / 180), -15 * (float)Math.Cos(Math.PI * angle / 180)) - new Vector2(-5 * (float)Math.Sin(Math.PI * angle / 180), -5 * (float)Math.Cos(Math.PI * angle / 180)) - new Vector2(-5 * (float)Math.Cos(Math.PI * angle / 180), 5 * (float)Math.Sin(Math.PI * angle / 180)), (float)Math.PI * angle / 180, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));

            pegs.Add(new Peg(new Vector2(x, y) + new Vector2(35 * (float)Math.Cos(Math.PI * angle / 180), -35 * (float)Math.Sin(Math.PI * angle / 180)) - new Vector2(-15 * (float)Math.Sin(Math.PI * angle / 180), -15 * (float)Math.Cos(Math.PI * angle / 180)) - new Vector2(-5 * (float)Math.Sin(Math.PI * angle / 180), -5 * (float)Math.Cos(Math.PI * angle / 180)) + new Vector2(-5 * (float)Math.Cos(Math.PI * angle / 180), 5 * (float)Math.Sin(Math.PI * angle / 180)), (float)Math.PI * angle / 180, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));


            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), (float)Math.PI * angle / 180, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));



            // Quarter-turned 120-long posts at x 945 and 1155 flank the two 90-wide blocks placed
            // between them.
            blocks.Add(new Block(new Vector2(945, 340), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(120, 30)));


            x = 1005;
            y = 295;

            // 90-wide blocks take pegs at x ± 40 (half of 90 less 5) rather than ± 30.
            pegs.Add(new Peg(new Vector2(x + 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(90, 30)));

            // x 1005 and 1095 are 90 apart, one block width, so these two blocks meet edge to
            // edge.
            x = 1095;
            y = 295;

            pegs.Add(new Peg(new Vector2(x + 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(90, 30)));

            blocks.Add(new Block(new Vector2(1155, 340), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(120, 30)));


            // Mountains
            mountains.Add(new Mountain(new Vector2(490, 550), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 40), 0.0f, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(650, 450), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 40), 0.0f, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(1130, 500), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(400, 200), 0.0f, new Vector2(0, -1), 0));



            // Auxillory waterfall
            waterspout.Add(new WaterSpout(new Vector2(235, 300), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 5, new Vector2(0, -80), 320, 25, waterSprite));
            // All three spouts share the pipe texture and a 60×60 size; they differ in position
            // and in the numeric and Vector2 arguments.
            waterspout.Add(new WaterSpout(new Vector2(650, 50), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 5, new Vector2(0, 1), 190, 25, waterSprite));
            waterspout.Add(new WaterSpout(new Vector2(990, 50), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 10, new Vector2(0, 1), 320, 25, waterSprite));
            

            // The Door
            Door = new Doorway(new Vector2(1095, 360), ViewPort, doorsprite, doorRect, new Vector2(60, 80));


            // Note 9
            note.Add(new Note(new Vector2(340, 60), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 9\n\nI've discovered a new chamber; there are ancient valves here, each leaking a strange, green liquid.  I wonder if it is dangerous.\n\n", "9"));


            // Note 10
            note.Add(new Note(new Vector2(1160, 45), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 10\n\nI've found that the liquid coursing through this chamber is corrosive and deadly.  Not only is it unsafe to touch, but it causes the stonework to decay over the millennia.  I hope I can use it to help me escape from this prison.\n\n", "10"));


            // Block under the note
            x = 1160;
            // This block sits 30 below Note 10 at (1160, 45), at the same x.
            y = 75;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

        }
       
        /// <summary>
        /// Two screens wide and built almost entirely from mountains and spouts, with one small
        /// 20×20 block and no pegs.
        /// </summary>
        private void Level6()
        {
            levelTitle = "Velocity";
            levelSize = new Vector2(2 * ViewPort.Width, ViewPort.Height);
            initPos = new Vector2(50, 200);


            // Mountains
            mountains.Add(new Mountain(new Vector2(10, 550), (float)Math.PI / 2, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(200, 200), 0.0f, new Vector2(0, -1), 0));

            // Upright skinny mountains at x 300, 500, 700, 1050, 1350 and 1700 all share y 550.
            // The wide one at x 10 closes the left side.
            mountains.Add(new Mountain(new Vector2(700, 550), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 40), 0.0f, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(500, 550), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 40), 0.0f, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(300, 550), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 40), 0.0f, new Vector2(0, -1), 0));


            mountains.Add(new Mountain(new Vector2(1050, 550), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 40), 0, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(1350, 550), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 40), 0, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(1700, 550), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(200, 200), 0, new Vector2(0, -1), 0));





            // Blocks
            blocks.Add(new Block(new Vector2(400, 400), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(20, 20)));


            // Auxillory waterfalls
            waterspout.Add(new WaterSpout(new Vector2(900, 450), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 8, new Vector2(-35, -50), 200, 0, waterSprite));
            // The three spouts sit 300 apart at y 450 and differ only in the Vector2 argument,
            // which grows from (−35, −50) to (−80, −90).
            waterspout.Add(new WaterSpout(new Vector2(1200, 450), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 8, new Vector2(-60, -70), 200, 0, waterSprite));
            waterspout.Add(new WaterSpout(new Vector2(1500, 450), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 8, new Vector2(-80, -90), 200, 0, waterSprite));



            // The Door
            Door = new Doorway(new Vector2(1650, 410), ViewPort, doorsprite, doorRect, new Vector2(60, 80));

        }
  
        /// <summary>
        /// Level 1.5 screens wide with a ceiling mountain, three standing blocks, one spout and a
        /// pegged row holding the door.
        /// </summary>
        private void Level7()
        {
            levelTitle = "Ballistic";
            // Width 1.5 screens, with the fraction dropped by the (int) cast.
            levelSize = new Vector2((int)(1.5f * ViewPort.Width), ViewPort.Height);
            initPos = new Vector2(50f, 200f);



            // Mountains
            mountains.Add(new Mountain(new Vector2(325, 0), (float)Math.PI, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(650, 300), 0.0f, new Vector2(0, -1), 0));
           
            mountains.Add(new Mountain(new Vector2(75f, 420f), -(float)Math.PI / 2, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(300, 150), 0, new Vector2(0, -1), 0));
           



            mountains.Add(new Mountain(new Vector2(270f, 750f), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(400, 40), 0.03f, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(440, 420f), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(300, 90), 0.00f, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(610, 250f), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(600, 40), 0.1f, new Vector2(0, 1), 0));

            mountains.Add(new Mountain(new Vector2(830, 420f), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(200, 300), 0, new Vector2(0, -1), 0));

           
            // Blocks
            blocks.Add(new Block(new Vector2(100, 210f), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(120, 30)));
            // Three quarter-turned 120-long blocks at x 100, 440 and 780, 340 apart, all centred
            // at y 210.
            blocks.Add(new Block(new Vector2(440, 210), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(120, 30)));
            blocks.Add(new Block(new Vector2(780, 210), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(120, 30)));



            // Auxillary
            waterspout.Add(new WaterSpout(new Vector2(900, 210), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 10, new Vector2(-130, -30), 220, 20, waterSprite));


            // Valve
            int x = 900;
            // Pegged row at y 150: one block at 900 under Note 11, then three touching blocks at
            // 1100, 1170 and 1240. The door stands 55 above at (1220, 95).
            int y = 150;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            x = 1100;
            y = 150;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            x = 1170;
            y = 150;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            
            x = 1240;
            y = 150;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));



            // Door
            Door = new Doorway(new Vector2(1220, 95), ViewPort, doorsprite, doorRect, new Vector2(60, 80));



            // Note 11
            note.Add(new Note(new Vector2(900, 120), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 11\n\nFound some more food along with a note, ''This labyrinth is treacherous, but I know that you will escape.  You must escape and write about the galactic government's false war.''\n\nFalse war?  Is that what the oligarchy has been hiding?  Is that why they've imprisoned me?  They are afraid I'll find out the truth: that the war doesn't even exist.\n\n", "11"));

        }
       
        private void Level8()
        {
            // Level 1.5 screens wide and 2.2 screens tall, with stacked mountain shelves, one
            // spout and a pegged row holding the door near the bottom.
            levelTitle = "Rabbit Hole";
            // The width is cast to int but 2.2 × height is not, so the height can keep a fraction;
            // DrawBackground's loop still adds a full tile for any leftover.
            levelSize = new Vector2((int)(1.5f * ViewPort.Width), 2.2f * ViewPort.Height);
            initPos = new Vector2(50, 200);


            // Mountains
            mountains.Add(new Mountain(new Vector2(300, 710), -(float)Math.PI / 2, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(900, 600), 0.0f, new Vector2(0, -1), 0));


            mountains.Add(new Mountain(new Vector2(830, 410), (float)Math.PI / 2, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(300, 200), 0, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(830, 780), (float)Math.PI / 2, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(300, 200), 0, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(1330, 570), -(float)Math.PI / 2, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(620, 800), 0, new Vector2(0, -1), 0));


            mountains.Add(new Mountain(new Vector2(830, 1180), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(300, 200), 0, new Vector2(0, -1), 0));


        

            // Blocks
            pegs.Add(new Peg(new Vector2(605, 635), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            // One peg at (605, 635), 65 left of and 25 below the centre of this 140-wide block.
            // The pair repeats exactly 400 lower.
            blocks.Add(new Block(new Vector2(670, 610), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(140, 30)));

            pegs.Add(new Peg(new Vector2(605, 1035), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(670, 1010), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(140, 30)));


           
            blocks.Add(new Block(new Vector2(665, 245), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(220, 30)));
            blocks.Add(new Block(new Vector2(490, 225), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(50, 50)));


            // Auxillary Spout
            waterspout.Add(new WaterSpout(new Vector2(750, 100), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 10, new Vector2(-40, 70), 200, 0, waterSprite));



            int x;
            int y;

            x = 1090;
            // boxYpos drives the y of the three blocks below and the door, which stands 55 above
            // them at y 945.
            int boxYpos = 1000;
            y = boxYpos;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            x = 1160;
            y = boxYpos;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            x = 1230;
            y = boxYpos;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));



            // The Door
            Door = new Doorway(new Vector2(1220, boxYpos - 55), ViewPort, doorsprite, doorRect, new Vector2(60, 80));



            // Note 12
            note.Add(new Note(new Vector2(1200, 245), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 12\n\nFound some supplies and more writing materials.  I keep wondering why they would fabricate a war.  To justify an increase in defense funding?  To bolster support for the oligarchy?  There must be a reason.  My mysterious patron seems to know the answers. Perhaps I'll meet him, if I can find my way out of here.\n\n", "12"));

            // Note 13
            note.Add(new Note(new Vector2(850, 610), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 13\n\nFound a copy of The State by Bourne.  I'm struck by the quote, ''War is the health of the State.''\n\n", "13"));

        }

        /// <summary>
        /// Level 1.5 screens wide and two screens tall, starting low on the left, with uniform
        /// mountains forming ledges around two slabs and one spout.
        /// </summary>
        private void Level9()
        {
            levelTitle = "Allegory";
            levelSize = new Vector2((int)(1.5f * ViewPort.Width), 2 * ViewPort.Height);
            // Start point (50, 700) is 50 above the first block at (50, 750).
            initPos = new Vector2(50, 700);



            int x = 50;
            int y = 750;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            // Mountains
            mountains.Add(new Mountain(new Vector2(250, 1000), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(500, 300), 0, new Vector2(0, -1), 0));
            mountains.Add(new Mountain(new Vector2(900, 1000), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(500, 300), 0, new Vector2(0, -1), 0));
           
            mountains.Add(new Mountain(new Vector2(900, 700), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(500, 75), 0, new Vector2(0, -1), 0));
            mountains.Add(new Mountain(new Vector2(1035, 588), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(230, 150), 0, new Vector2(0, -1), 0));
          
            mountains.Add(new Mountain(new Vector2(749, 550), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(200, 75), 0, new Vector2(0, -1), 0));
          


            // Blocks
            blocks.Add(new Block(new Vector2(810, 481), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(150, 50)));
           
            // A quarter-turned 60-long block stands at x 770, beside the two 150×50 slabs at x 810
            // and 970 on y 481.
            blocks.Add(new Block(new Vector2(770, 417), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(60, 30)));

            blocks.Add(new Block(new Vector2(970, 481), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(150, 50)));
           
            
            // Other mountains
            mountains.Add(new Mountain(new Vector2(625, 1100), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(700, 45), 0.005f, new Vector2(0, -1), 0));
            
            mountains.Add(new Mountain(new Vector2(937, 175), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(425, 75), 0, new Vector2(0, -1), 0));
            mountains.Add(new Mountain(new Vector2(975, 363), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(350, 150), 0, new Vector2(0, -1), 0));
           
            mountains.Add(new Mountain(new Vector2(687, 287), (float)Math.PI / 2, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(300, 75), 0, new Vector2(0, -1), 0));
           

            //spout
            waterspout.Add(new WaterSpout(new Vector2(400, 475), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 12, new Vector2(60, -20), 200, 0, waterSprite));


            // Pegged block at (415, 590). Note 14 sits 30 above it at (415, 560).
            x = 415;
            y = 590;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));



            // The Door
            Door = new Doorway(new Vector2(700, 810), ViewPort, doorsprite, doorRect, new Vector2(60, 80));


            // Note 14
            note.Add(new Note(new Vector2(415, 560), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 14\n\nFound another note from my secretive supporter, ''You are nearly there.  You must escape and expose their lies. Do not allow them to rewrite history.''\n\nI am reminded of the words of Orwell, ''Who controls the past...controls the future: who controls the present controls the past.''\n\n", "14"));

        }

        /// <summary>
        /// Level 2.5 screens wide and two screens tall. It climbs through three spout-topped steps,
        /// then crosses a long sloped mountain to a final staircase under the door.
        /// </summary>
        private void Level10()
        {
            levelTitle = "Key Ally";
            // (int)(2.5 × width) wide and two screens tall.
            levelSize = new Vector2((int)(2.5f * ViewPort.Width), 2 * ViewPort.Height);
            initPos = new Vector2(50, 100);


            int x;
            int y;


            // Blocks
            x = 50;
            y = 150;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            // Mountains
            mountains.Add(new Mountain(new Vector2(200, 580), (float)Math.PI / 2, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(560, 400), 0, new Vector2(0, -1), 0));
            mountains.Add(new Mountain(new Vector2(200, 1140), (float)Math.PI / 2, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(560, 400), 0, new Vector2(0, -1), 0));

            // Blocks
            x = 540;
            y = 350;

            // 90-wide blocks again take pegs at x ± 40.
            pegs.Add(new Peg(new Vector2(x + 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(90, 30)));


            // Auxillory Spout
            waterspout.Add(new WaterSpout(new Vector2(530, 210), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 10, new Vector2(0, 20), 400, 200, waterSprite));



            // Blocks
            x = 610;
            // The three steps climb to the right at (540, 350), (610, 240) and (670, 130). Each
            // has a spout 140 above it, with identical spout arguments.
            y = 240;

            pegs.Add(new Peg(new Vector2(x + 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 40, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(90, 30)));

            // Auxillory Spout
            waterspout.Add(new WaterSpout(new Vector2(600, 100), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 10, new Vector2(0, 20), 400, 200, waterSprite));


            
            // Blocks
            x = 670;
            y = 130;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));


            // Auxillory Spout 
            waterspout.Add(new WaterSpout(new Vector2(670, -10), 0, ViewPort, pipesprite, pipeRect, new Vector2(60, 60), levelSize, 10, new Vector2(0, 20), 400, 200, waterSprite));
            
            
            
            // Final Blocks
            blocks.Add(new Block(new Vector2(530, 100), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(150, 70), false));
            // These two 150×70 blocks pass the trailing false, unlike the rest of this level. They
            // sit at the first two spouts' x values (530 and 600), 110 above each spout.
            blocks.Add(new Block(new Vector2(600, -10), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(150, 70), false));




            // Mountains
            mountains.Add(new Mountain(new Vector2(760, 500), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(1000, 75), 0.01f, new Vector2(0, 1), 0));
           
            mountains.Add(new Mountain(new Vector2(960, 895), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(300, 300), 0.005f, new Vector2(0, -1), 0));
          



            x = 1825;
            y = 500;
            // joyslope is shared by the long mountain and the three below it, so changing it
            // changes all four together.
            float joyslope = 0.012f;
            mountains.Add(new Mountain(new Vector2(x, y), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(1400, 75), joyslope, new Vector2(-1, 0), 0));
            
            // Posts at x − 650, x − 450 and x − 250 (1175, 1375, 1575), 112 below the long
            // mountain's y.
            mountains.Add(new Mountain(new Vector2(x - 650, y + 112), (float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(150, 100), joyslope, new Vector2(-1, 0), 0));
            
            mountains.Add(new Mountain(new Vector2(x - 450, y + 112), (float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(150, 100), joyslope, new Vector2(-1, 0), 0));
            
            mountains.Add(new Mountain(new Vector2(x - 250, y + 112), (float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(150, 75), joyslope, new Vector2(-1, 0), 0));



            
            mountains.Add(new Mountain(new Vector2(1210, 840), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(300, 75), 0, new Vector2(0, -1), 0));
            
            mountains.Add(new Mountain(new Vector2(1390, 840), -(float)Math.PI / 2, ViewPort, mountainSkinny, mountainSkinnyRect, new Vector2(300, 75), 0, new Vector2(0, -1), 0));
           
            mountains.Add(new Mountain(new Vector2(1700, 960), 0, ViewPort, mountainUniform, mountainSkinnyRect, new Vector2(300, 300), 0, new Vector2(0, -1), 0));
          




            //boxpegs
            x = 1950;
            // The final steps rise to the right at (1950, 750), (2020, 700) and (2090, 650): 70
            // along and 50 higher each. The door stands 50 above the last one, and Note 15 sits 30
            // above the middle one.
            y = 750;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            x = 2020;
            y = 700;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            x = 2090;
            y = 650;
            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));



            // Door
            Door = new Doorway(new Vector2(2090, 600), ViewPort, doorsprite, doorRect, new Vector2(60, 80));
        

            // Note 15
            note.Add(new Note(new Vector2(2020, 670), ViewPort, notesprite, boxRect, new Vector2(25, 25), "Journal Entry 15\n\nFound an astonishing note from my ally, ''Your freedom is at hand, and it is time for you learn the truth about our relationship. I am you, and you are me.  We are one and the same. I (you) found (will find) the time device and planted it within the prison to aid me (you) in my (your) escape. You must use the time device and what you learned about the oligarchy to bring the truth to the people.''\n\nI don't have time for my mind to fully process the implications of this new information.  I must escape and decide what to do once I'm free\n\n", "15"));

        }



        /// <summary>
        /// Reached only through level number 99. It is one screen wide with one spout, a door 55
        /// above the start block at (35, 95), and a note whose text is just two newlines.
        /// </summary>
        private void LevelX1()
        {
            levelTitle = "Liquidation";
            levelSize = new Vector2(ViewPort.Width, ViewPort.Height);
            initPos = new Vector2(50, 120);


            int x;
            int y;

            x = 35;
            y = 150;

            pegs.Add(new Peg(new Vector2(x + 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            pegs.Add(new Peg(new Vector2(x - 30, y + 20), 0, ViewPort, spriteSheet, pegRect, new Vector2(10f, 10f)));
            blocks.Add(new Block(new Vector2(x, y), new Vector2(0, 0), 0, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(70, 30)));

            blocks.Add(new Block(new Vector2(535, 415), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(75, 75))); // 535, 415

            blocks.Add(new Block(new Vector2(610, 377), new Vector2(0, 0), (float)Math.PI / 2, levelSize, blocksprite, blockspriteMoss, inputSheetRect, new Vector2(150, 75)));

            mountains.Add(new Mountain(new Vector2(820, 300), (float)Math.PI / 2, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(300, 100), 0, new Vector2(0, -1), 0));

            mountains.Add(new Mountain(new Vector2(370, 550), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(600, 200), 0, new Vector2(0, -1), 0));
            mountains.Add(new Mountain(new Vector2(850, 500), 0, ViewPort, mountainWide, mountainSkinnyRect, new Vector2(300, 100), 0, new Vector2(0, -1), 0));



            waterspout.Add(new WaterSpout(new Vector2(500, 200), 0, ViewPort, pipesprite, pipeRect, new Vector2(50, 50), levelSize, 30, new Vector2(50, 30), 400, 0, waterSprite));


            // Door
            Door = new Doorway(new Vector2(35, 95), ViewPort, doorsprite, doorRect, new Vector2(60, 80));


            // Note
            note.Add(new Note(new Vector2(820, 140), ViewPort, notesprite, boxRect, new Vector2(25, 25), "\n\n", "3"));
        }



        /// <summary>
        /// Ages all of the mountains by one year, simulates for 300 steps (typically not necessary; presumably a block has been left behind)
        /// </summary>
        public void OneYearSim()
        {
            // Mountains age before any block is stepped, so the settle loop below works against
            // the aged terrain.
            for (int i = 0; i < mountains.Count; i++)
            {
                mountains[i].AgeOneYear();
            }

            // Up to 300 steps, stopping at the first one where OneStepSimAndTest reports every
            // interacting, active block at rest.
            for (int i = 0; i < 300; i++)
            {
                var equilibrium = OneStepSimAndTest();
                if (equilibrium)
                {
                    break;
                }
            }

        }

        /// <summary>
        /// Called with the game state to advance every spout against this level. When a spout's
        /// water chunk raises willFire, that raise is copied to gamestate.willFire and the chunk's
        /// flag is cleared, so each raise is passed on once. With several spouts, any one is
        /// enough, and nothing here clears gamestate.willFire.
        /// </summary>
        public void Update(GameState gamestate)
        {
            foreach (WaterSpout w in waterspout)
            {
                w.Update(this, gamestate);

                if (w.WaterChunk.willFire)
                {
                    // Setting the game-state flag before clearing the chunk's own flag means the
                    // raise is never lost between the two.
                    gamestate.willFire = true;
                    w.WaterChunk.willFire = false;
                }
            }
        }

        /// <summary>
        /// Ages all of the mountains by ten years, simulates for 100 steps (typically not necessary; presumably a block has been left behind)
        /// </summary>
        public void TenYearSim()
        {
            // Same order as OneYearSim, ageing first and settling second, but with only 100 settle
            // steps.
            for (int i = 0; i < mountains.Count; i++)
            {
                mountains[i].AgeTenYears();
            }

            for (int i = 0; i < 100; i++)
            {
                var equilibrium = OneStepSimAndTest();
                if (equilibrium)
                {
                    break;
                }
            }

        }

        /// <summary>
        /// Runs three phases in order: a separate water run from each spout passed this level, a
        /// hundred-year ageing of every mountain, then up to 185 settle steps. Running the water
        /// first means the settle loop sees the state the water run leaves along with the aged
        /// mountains.
        /// </summary>
        public void HundredYearSim()
        {
            // Make sure the waterchunk knows about everything and is careful

            foreach (WaterSpout w in waterspout)
            {
                // A new Water is built from the spout's centre and its chunk's initVelocity and
                // life, so the run does not use the spout's live chunk object.
                Water waterChunk = new Water(levelSize, 1, w.center, w.WaterChunk.initVelocity, w.WaterChunk.life);

                waterChunk.ResetWater(false); // Silent

                waterChunk.SimDetectAndReshapeBlocks(this, w);
            }

            for (int i = 0; i < mountains.Count; i++)
            {
                mountains[i].AgeHundredYears();
            }


            // 185 steps, between TenYearSim's 100 and OneYearSim's 300.
            for (int i = 0; i < 185; i++)
            {
                var equilibrium = OneStepSimAndTest();
                if (equilibrium)
                {
                    break;
                }
            }
        }


        /// <summary>
        /// Moves the level forward in whole hundred-year jumps and records a snapshot of every
        /// block and mountain after each jump. Only years / 100 jumps run. For years 250 and
        /// newyear 2250, two jumps run, saving years 2100 then 2200, and the remaining 50 years are
        /// not simulated. Negative years run no jumps.
        /// </summary>
        public void SeveralYearSim(int years, int newyear)
        {
            // Early exit for zero; the loop would also skip it, since 0 / 100 is 0.
            if (years == 0)
            {
                return;
            }

            int subyear;

            for (int i = 0; i < years / 100; i++)
            {
                // Age a HundredYears
                HundredYearSim();

                // To save, figure out what the year's supposed to be
                subyear = newyear - years + 100 * (i + 1);

                //Save New IC
                foreach (Block b in blocks)
                {
                    // Fresh four-element arrays take copies, so later steps on b.pos, prevpos and
                    // prevvel cannot change the stored snapshot. CopyTo throws if a source array
                    // is longer than four.
                    Vector2[] pos = new Vector2[4];
                    Vector2[] ppos = new Vector2[4];
                    Vector2[] pvel = new Vector2[4];

                    b.pos.CopyTo(pos, 0);
                    b.prevpos.CopyTo(ppos, 0);
                    b.prevvel.CopyTo(pvel, 0);

                    // Unlike SettleBlocks' snapshot, this one also records b.active, which
                    // SetICForIndex restores.
                    b.InitialCoditions.Add(new BlockIC(subyear, pos, ppos, pvel, b.size, b.active));
                }

                foreach (Mountain m in mountains)
                {
                    // Vector2 is a value type, so center is stored by value; the year matches the
                    // one given to every block in the same jump.
                    m.InitialCoditions.Add(new MountainIC(subyear, m.center, m.initialAngle));
                }
            }
        }

        /// <summary>
        /// Simulates one step (less than a year)
        /// </summary>
        public void OneStepSim()
        {

            // Simulate one step
            for (int i = 0; i < blocks.Count; i++)
            {
                // Only blocks that both interact and are active get the force and a Verlet step.
                // Other blocks are left untouched by this method.
                if (blocks[i].interacts && blocks[i].active)
                {
                    // Constant uniform force of (0, 7 × 1.4 / 100) = (0, 0.098), applied before
                    // each Verlet step.
                    blocks[i].SetUniformForces(new Vector2(0, (7f*1.4f) / 100f));
                    blocks[i].Verlet();
                }
            }


            // Ten relaxation passes follow the Verlet step. Each pass walks the blocks in list
            // order, so a block later in the list already sees corrections made to earlier blocks
            // in the same pass.
            for (int j = 0; j < 10; j++)
            {
                for (int i = 0; i < blocks.Count; i++)
                {
                    if (blocks[i].interacts && blocks[i].active)
                    {

                        // The block's rectangle grown by 2 on every side (4 wider, 4 taller)
                        // serves as a cheap pre-check: collision routines run only on objects
                        // whose rectangles touch it.
                        Rectangle guard = blocks[i].Rectangle();

                        guard.Inflate(2, 2);

                        // The guard was taken before this call, so it reflects the block's
                        // position at the start of its turn in this pass.
                        blocks[i].SatisfyConstraints();

                        // Block-on-Block
                        for (int k = 0; k < blocks.Count; k++)
                        {
                            // Skips the block itself and any block that is inactive or does not
                            // interact.
                            if (blocks[k].interacts && blocks[k].active && i != k)
                            {
                                if (guard.Intersects(blocks[k].Rectangle()))
                                    blocks[i].detectCollisionAndRelax(blocks[k]);
                            }
                        }

                        // Block-on-Peg
                        for (int k = 0; k < pegs.Count; k++)
                        {
                            if (pegs[k].interacts && guard.Intersects(pegs[k].Rectangle()))
                            {
                                // Both sides relax, the block against the peg first and then the
                                // peg against the block.
                                blocks[i].detectCollisionAndRelax(pegs[k]);
                                pegs[k].detectCollisionAndRelax(blocks[i]);
                            }
                        }

                        // Block-on-Mountain
                        for (int k = 0; k < mountains.Count; k++)
                        {
                            if (mountains[k].interacts && guard.Intersects(mountains[k].Rectangle()))
                            {
                                // The mountain is passed as a Peg for the block's call, then
                                // relaxes against the block, mirroring the peg case.
                                blocks[i].detectCollisionAndRelax((Peg)(mountains[k]));
                                mountains[k].detectCollisionAndRelax(blocks[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Simulates one step, (less than a year) test if it has been modified
        /// </summary>
        /// <returns></returns>
        public bool OneStepSimAndTest()
        {
            // Starts true and is cleared by any block that fails the rest test.
            bool noneHaveMoved = true;
            // Copy the blocks
            List<Block> copies = new List<Block>();
            foreach (Block B in blocks)
            {
                // Copies are taken before the step, so a block that ends up at rest can be put
                // back exactly where it began.
                copies.Add(B.Copy());
            }

            // Perform one time step
            OneStepSim();



            ////////////////////////////////////////////////////////////////////////////
            //  Now determine if we have achieved anything                              /
            ////////////////////////////////////////////////////////////////////////////
            for (int i = 0; i < blocks.Count(); i++)
            {
                // Inactive or non-interacting blocks are neither tested nor restored. If none
                // qualify, the method returns true after one step.
                if (blocks[i].interacts && blocks[i].active)
                {
                    var atRest = blocks[i].EnforceStiction();

                    if (atRest == false)
                    {
                        noneHaveMoved = false;
                    }
                    else // Return to clone's position and zero velocity
                    {
                        // The slot now holds the pre-step copy rather than the stepped object, so
                        // other references to the old Block stop tracking the list. The copies
                        // line up with blocks index for index only while the list keeps the same
                        // length through the step.
                        blocks[i] = copies[i];
                        // Zeroing velocity stops the restored block from carrying motion into the
                        // next step.
                        blocks[i].ZeroVelocity();
                    }
                }
            }



            return noneHaveMoved;
        }

        /// <summary>
        /// Variant that tests rest right after the Verlet step, before any collision handling, and
        /// ignores the interacts flags. If every block passes EnforceStiction, it returns true with
        /// no relaxation at all. Otherwise it runs the same ten passes as OneStepSim and returns
        /// false. No block is copied or restored.
        /// </summary>
        public bool OneStepSimAndTestB()
        {
            // Update Forces
            bool noneHaveMoved = true;

            // Simulate one step
            for (int i = 0; i < blocks.Count; i++)
            {
                // Only the active flag is checked, so active blocks that do not interact still get
                // the force and the Verlet step.
                if (blocks[i].active)
                {
                    blocks[i].SetUniformForces(new Vector2(0, (7f * 1.4f) / 100f));
                    blocks[i].Verlet();
                }
            }

            // Every block is tested, including inactive ones, so an inactive block that fails the
            // test also forces the relaxation passes.
            for (int i = 0; i < blocks.Count(); i++)
            {
                var atRest = blocks[i].EnforceStiction();

                if (atRest == false)
                {
                    noneHaveMoved = false;
                }
            }


            if (noneHaveMoved)
            {
                return noneHaveMoved;
            }

            for (int j = 0; j < 10; j++)
            {
                for (int i = 0; i < blocks.Count; i++)
                {
                    if (blocks[i].active)
                    {

                        Rectangle guard = blocks[i].Rectangle();

                        guard.Inflate(2, 2);

                        blocks[i].SatisfyConstraints();

                        // Block-on-Block
                        for (int k = 0; k < blocks.Count; k++)
                        {

                            // A block here collides with any other active block, whatever its
                            // interacts flag.
                            if (blocks[k].active && i != k)
                            {
                                if (guard.Intersects(blocks[k].Rectangle()))
                                    blocks[i].detectCollisionAndRelax(blocks[k]);
                            }

                        }

                        // Block-on-Peg
                        for (int k = 0; k < pegs.Count; k++)
                        {
                            if (guard.Intersects(pegs[k].Rectangle()) && guard.Intersects(pegs[k].Rectangle()))
                            {
                                blocks[i].detectCollisionAndRelax(pegs[k]);
                                pegs[k].detectCollisionAndRelax(blocks[i]);
                            }

                        }

                        // Block-on-Mountain
                        for (int k = 0; k < mountains.Count; k++)
                        {
                            if (guard.Intersects(mountains[k].Rectangle()) && guard.Intersects(mountains[k].Rectangle()))
                            {
                                blocks[i].detectCollisionAndRelax((Peg)(mountains[k]));
                                mountains[k].detectCollisionAndRelax(blocks[i]);
                            }

                        }


                    }
                }
            }

            return noneHaveMoved;
        }

        /// <summary>
        /// Find the index of the ICs for "year"
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public int FindNearestIC(int year)
        {
            // Index 0 is returned when no snapshot has exactly the requested year.
            int nearestIndex = 0;

            // Scans block 0's list from the newest end, so among duplicate years the highest index
            // wins, and only exact matches count. With years [1000, 1100, 1200], year 1100 checks
            // 1200 and then 1100 and returns 1, while year 1150 returns 0. An empty blocks list
            // throws on blocks[0].
            for (int i = 0; i < blocks[0].InitialCoditions.Count; i++)
            {
                if (blocks[0].InitialCoditions[blocks[0].InitialCoditions.Count - i - 1].ICYear == year)
                {
                    nearestIndex = blocks[0].InitialCoditions.Count - i - 1;
                    break;
                }
            }

            // Block 0's index is reused for every block and mountain by SetICForIndex and
            // RemoveICsUpTo, so it means the same year everywhere only if all lists were appended
            // together.
            return nearestIndex;
        }

        /// <summary>
        /// Trims every block's and mountain's snapshot list so that only indices 0 through index
        /// remain. With 5 entries and index 2, the loop runs twice, removing index 4 and then index
        /// 3. An index at or past the last entry removes nothing, and index −1 empties each list.
        /// </summary>
        public void RemoveICsUpTo(int index)
        {
            int Count;
            foreach (Block b in blocks)
            {
                // Count is read once before removing, so the loop bound stays fixed while entries
                // go.
                Count = b.InitialCoditions.Count;
                for (int x = 0; x < Count - 1 - index; x++)
                {
                    // Removing from the end keeps the lower indices stable while the loop runs.
                    b.InitialCoditions.RemoveAt(Count - x - 1);
                }
            }

            foreach (Mountain m in mountains)
            {
                Count = m.InitialCoditions.Count;
                for (int x = 0; x < Count - 1 - index; x++)
                {
                    m.InitialCoditions.RemoveAt(Count - x - 1);
                }
            }
        }

        /// <summary>
        /// Restores every block and mountain to the snapshot at one shared index. Each list must
        /// have at least index + 1 entries, or the list indexer throws.
        /// </summary>
        public void SetICForIndex(int index)
        {
            foreach (Block b in blocks)
            {
                // CopyTo writes into the block's existing arrays instead of taking the snapshot's
                // arrays, so stepping the block afterwards leaves the snapshot intact for another
                // restore.
                b.InitialCoditions[index].pos.CopyTo(b.pos, 0);
                b.InitialCoditions[index].prevpos.CopyTo(b.prevpos, 0);
                b.InitialCoditions[index].prevvel.CopyTo(b.prevvel, 0);
                b.size = b.InitialCoditions[index].size;
                b.diagSize = b.InitialCoditions[index].diagSize;
                // active is restored as well, so blocks inactive in the snapshot drop out of
                // stepping and drawing again.
                b.active = b.InitialCoditions[index].active;
            }


            foreach (Mountain m in mountains)
            {
                m.center = m.InitialCoditions[index].center;
                m.initialAngle = m.InitialCoditions[index].initAngle;
                // Called after both center and initialAngle are set, so it works from the restored
                // pair.
                m.UpdatePositions();
            }
        }

        /// <summary>
        /// Draws the door, then tiles two textures over the whole level: the wall in gray, and a
        /// moss layer whose opacity follows the current year.
        /// </summary>
        public void DrawBackground(BasicEffect renderer, Rectangle fullscreen, GameState gamestate, GraphicsDevice graphics, SpriteBatch spriteBatch, Matrix TransMatrix)
        {
            Color rustycolor = Color.Gray;
            // Alpha rises linearly from 0 at GameState.minYear to 255 at GameState.maxYear. A year
            // halfway between gives 127.5, which the byte cast stores as 127.
            rustycolor.A = (byte)MathHelper.Lerp(0f, 255f, (gamestate.Year - GameState.minYear) / (float)(GameState.maxYear - GameState.minYear));

            Door.Draw(renderer, graphics, spriteBatch);

            // The background is tiled in screen-sized cells over the whole level.
            for (var x = 0; x < levelSize.X; x += fullscreen.Width)
            {
                // Both loops start at 0 and step one full screen, so a level 1.5 screens wide gets
                // two columns, and the second one overhangs the right edge by half a screen.
                for (var y = 0; y < levelSize.Y; y += fullscreen.Height)
                {
                    // Layer depth 1 for the wall and 0.9999 for the moss keeps a fixed order
                    // between the two when the batch sorts by depth.
                    spriteBatch.Draw(background, new Rectangle(x, y, fullscreen.Width, fullscreen.Height), null, Color.Gray, 0f, new Vector2(0, 0), SpriteEffects.None, 1f);
                    spriteBatch.Draw(backgroundMoss, new Rectangle(x, y, fullscreen.Width, fullscreen.Height), null, rustycolor, 0f, new Vector2(0, 0), SpriteEffects.None, 0.9999f);
                }
            }
        }
     
        /// <summary>
        /// Draws notes, active blocks, mountains and spouts. Depth restarts at 0 for each kind and
        /// grows by 0.001 per item, so items of one kind never share a depth while different kinds
        /// overlap in the same low range. Spouts all use 0.9.
        /// </summary>
        public void Draw(BasicEffect renderer, GraphicsDevice graphics, SpriteBatch spritebatch, Matrix TransMatrix, int year)
        {
            float depth = 0f;

            foreach (Note N in note)
            {
                N.Draw(renderer, graphics, spritebatch, depth);
                depth += 0.001f;
            }

            depth = 0f;

            foreach (Block B in blocks)
            {
                // Inactive blocks are skipped and do not advance the depth.
                if (B.active)
                {
                    B.Draw(renderer, graphics, spritebatch, depth, year);
                    depth += 0.001f;
                }
            }

            depth = 0;

            foreach (Mountain M in mountains)
            {
                M.Draw(renderer, graphics, spritebatch, depth);
                depth += 0.001f;
            }

            foreach (WaterSpout W in waterspout)
            {
                W.Draw(renderer, graphics, spritebatch, TransMatrix, 0.9f);
            }

        }

        /// <summary>
        /// Draws only the door, which DrawBackground also draws.
        /// </summary>
        public void DrawDoor(BasicEffect renderer, GraphicsDevice graphics, SpriteBatch spritebatch, Matrix TransMatrix, int year)
        {
            Door.Draw(renderer, graphics, spritebatch);
        }

        /// <summary>
        /// Draws each spout's water at depth 0.9, the same value Draw passes for the spouts
        /// themselves.
        /// </summary>
        public void DrawWater(BasicEffect renderer, GraphicsDevice graphics, SpriteBatch spritebatch, Matrix TransMatrix, int year)
        {
            foreach (WaterSpout W in waterspout)
            {
                W.DrawWater(renderer, graphics, spritebatch, TransMatrix, 0.9f);
            }

        }

        /// <summary>
        /// Draw only the pegs
        /// </summary>
        public void DrawPegs(BasicEffect renderer, GraphicsDevice graphics, SpriteBatch spritebatch, Matrix TransMatrix, int year)
        {
            // Pegs start at depth 0.1 and rise by 0.001 each, above the 0 start that Draw uses for
            // notes, blocks and mountains.
            float depth = 0.1f;

            foreach (Peg P in pegs)
            {
                P.Draw(renderer, graphics, spritebatch, depth);
                depth += 0.001f;
            }

        }

        /// <summary>
        /// Must run before any Levels is built, because it sets the static viewport and every
        /// texture the builders hand on. Calling it again replaces the statics for levels built
        /// afterwards.
        /// </summary>
        public static void Load(ContentManager content, Viewport viewport)
        {
            LevelContentManager = content;
            // Viewport is a struct, so this stores a copy; later changes to the caller's viewport
            // are not seen until Load runs again.
            ViewPort = viewport;

            background = content.Load<Texture2D>(@"Sprites\MURO 71");

            backgroundMoss = content.Load<Texture2D>(@"Sprites\MURO 71 moss2"); 

            spriteSheet = content.Load<Texture2D>(@"Sprites\peg1");

            blocksprite = content.Load<Texture2D>(@"Sprites\block 3");

            blockspriteMoss = content.Load<Texture2D>(@"Sprites\block 3moss");

            mountainSkinny = content.Load<Texture2D>(@"Sprites\mountain skinnyflat");
            mountainWide = content.Load<Texture2D>(@"Sprites\mountain wideflat");
            mountainCorner = content.Load<Texture2D>(@"Sprites\mountain corner");
            mountainUniform = content.Load<Texture2D>(@"Sprites\mountain uniform");

            mountainsprite = content.Load<Texture2D>(@"Sprites\stone");
            mountainspriteMoss = content.Load<Texture2D>(@"Sprites\stone");

            doorsprite = content.Load<Texture2D>(@"Sprites\door1");

            pipesprite = content.Load<Texture2D>(@"Sprites\plumb 2");

            notesprite = content.Load<Texture2D>(@"Sprites\box2");


            waterSprite = content.Load<Texture2D>(@"Sprites\waterSpriteGreen");
        }

    }
}
