/*
 * Runs the game's per-frame work: the constructor stores screen geometry in the static GameState,
 * generates clouds, creates two media players on Windows, loads resources and builds the 3D map.
 * Process routes input by menu mode and, during play, by perspective and location, then opens
 * overlays. It skips gameplay while a save task is running, and always records the key lock and
 * resets the input at the end. Draw follows the same routing for rendering and adds overlays and
 * indicators. All state is shared through GameState and the static timestamps below.
 */
using System;
using System.Threading.Tasks;
using WMPLib;

namespace Startron {
  class Game {
    /// <summary>
    /// Millisecond timestamps from ProgramUtil.GetMillis, static and shared by every Game instance,
    /// used to pace flashing, message expiry and autosaves.
    /// </summary>
    private static long lastFlashTime = 0;
    private static long lastMessageUpdate = 0;
    private static long lastAutosaveUpdate = 0;

    /// <summary>
    /// These players are assigned only when ProgramUtil.isWindows is true and are otherwise null;
    /// every use below sits behind the same check.
    /// </summary>
    private readonly WindowsMediaPlayer musicIntro;
    private readonly WindowsMediaPlayer musicGame;

    public Game(short screenWidth, short screenHeight) {
      // Resetting this here means the first autosave waits a full interval after construction.
      lastAutosaveUpdate = ProgramUtil.GetMillis();

      GameState.screenWidth = screenWidth;
      GameState.screenHeight = screenHeight;

      // Integer division truncates, e.g. a width of 81 gives midScreenX 40 and halfMidScreenX 20.
      GameState.midScreenX = (short) (GameState.screenWidth / 2);
      GameState.midScreenY = (short) (GameState.screenHeight / 2);

      GameState.halfMidScreenX = (short) (GameState.midScreenX / 2);
      GameState.halfMidScreenY = (short) (GameState.midScreenY / 2);

      InitialisationUtil.GenerateClouds(GameState.screenWidth, GameState.screenHeight);

      if (ProgramUtil.isWindows)  {
        musicIntro = new WindowsMediaPlayerClass();
        musicIntro.URL = "res/music/intro.mp3";
        // Windows Media Player starts playing when URL is set, so stopping it at once keeps it
        // silent until a mode starts it.
        musicIntro.controls.stop();

        musicGame = new WindowsMediaPlayerClass();
        musicGame.URL = "res/music/game.mp3";
        musicGame.controls.stop();
      }

      Resource.Load();
      SetUp3DMaps();
    }
    
    public void Process(Input input) {
      switch(GameState.mode) {
        case MenuState.CREDITS:
          CreditsProcessing.Process(input);
          break;
        case MenuState.INTRO:
          // play is called on every Process call while in the intro, and any player exception is
          // ignored.
          if (ProgramUtil.isWindows) {
            try {
              musicIntro.controls.play();
            } catch (Exception) {}
          }
          IntroProcessing.Process(input);
          break;
        case MenuState.MENU:
          if (ProgramUtil.isWindows) {
            try {
              // Leaving the intro stops its music each frame, and the game track is then governed
              // by the music toggle.
              musicIntro.controls.stop();
            } catch (Exception) {}
            ProcessMusic(input, musicGame);
          }
          MenuProcessing.Process(input);
          break;
        case MenuState.GAME:
          if (ProgramUtil.isWindows) {
            ProcessMusic(input, musicGame);
          }
          // While an autosave task is running, gameplay is skipped, but the input is still reset
          // below, so presses during a save are discarded.
          if (WriteUtil.saveThread == null || WriteUtil.saveThread.Status != TaskStatus.Running) {
            ProcessGeneralGameplay(input);
            switch(GameState.perspective) {
              case GameState.BRIDGE:
                BridgeProcessing.Process(input);
                break;
              case GameState.CARGOBAY:
                CargoBayProcessing.Process(input);
                break;
              case GameState.ENGINEERING:
                EngineeringProcessing.Process(input);
                break;
              case GameState.STATION:
                StationProcessing.Process(input);
                break;
              case GameState.READYROOM:
                ReadyroomProcessing.Process(input);
                break;
              default:
                OverviewProcessing.Process(input);
                break;
            }
            switch(GameState.location) {
              case GameState.AT:
                SystemProcessing.Process(input);
                break;
              case GameState.ORBITING:
                BodyProcessing.Process(input);
                break;
              default:
                CosmosProcessing.Process(input);
                break;
            }
            if (GameState.transmissionsOpen) {
              TransmissionsProcessing.Process(input);
            }
            if(GameState.captainsLogOpen) {
              CaptainsLogProcessing.Process(input);
            }
          }
          break;
      }
      // The stored key lock is what the !keyLock checks read on the next call.
      GameState.keyLock = input.GetKeyLock();
      input.Reset();
    }

    public void Draw() {
      switch(GameState.mode) {
        case MenuState.CREDITS:
          CreditsRendering.Draw();
          break;
        case MenuState.INTRO:
          IntroRendering.Draw();
          break;
        case MenuState.MENU:
          MenuRendering.Draw();
          break;
        case MenuState.GAME:
          // Fixed perspectives draw alone; the default view draws the location scene first and the
          // overview on top.
          switch(GameState.perspective) {
            case GameState.BRIDGE:
              BridgeRendering.Draw();
              break;
            case GameState.CARGOBAY:
              CargoBayRendering.Draw();
              break;
            case GameState.ENGINEERING:
              EngineeringRendering.Draw();
              break;
            case GameState.STATION:
              StationRendering.Draw();
              break;
            case GameState.READYROOM:
              ReadyroomRendering.Draw();
              break;
            default:
              switch(GameState.location) {
                case GameState.AT:
                  SystemRendering.Draw();
                  break;
                case GameState.ORBITING:
                  BodyRendering.Draw();
                  break;
                default:
                  CosmosRendering.Draw();
                  break;
              }
              OverviewRendering.Draw();
              break;
          }
          // The captain's log is drawn before transmissions, so transmissions appear above it if
          // both are open.
          if(GameState.captainsLogOpen) {
            CaptainsLogRendering.Draw();
          }
          if(GameState.transmissionsOpen) {
            TransmissionsRendering.Draw();
          }
          // Uses the same running-save condition that Process uses to pause gameplay.
          if (WriteUtil.saveThread != null && WriteUtil.saveThread.Status == TaskStatus.Running) {
            GeneralDrawUtil.DrawButton(GameState.text.GetText("autosaving"), 1, GameState.midScreenX-5, 1, 2);
          }
          break;
      }
      if(GameState.playMusic) {
        // The music note sits in the last column of the top row.
        GeneralDrawUtil.DrawCharacter(15, 0, '♫', (short) (GameState.screenWidth-1), 0);
      }
    }

    private void ProcessMusic(Input input, WindowsMediaPlayer music) {
      // M toggles music only when the key lock is off.
      if(!GameState.keyLock && input.mKey) {
        GameState.playMusic = !GameState.playMusic;
      }
      // The player is touched only when the setting changes, tracked through lastPlayMusic; loop
      // mode is set before each play.
      if(GameState.playMusic != GameState.lastPlayMusic) {
        if(GameState.playMusic) {
          try {
            music.settings.setMode("loop", true);
            music.controls.play();
          } catch (Exception) {}
        } else {
          try {
            music.controls.stop();
          } catch (Exception) {}
        }
        GameState.lastPlayMusic = GameState.playMusic;
      }
    }

    private void ProcessGeneralGameplay(Input input) {
      if(!GameState.keyLock) {
        if(input.escapeKey || input.qKey) {
          // Escape or Q sets savingTick to 15 on Windows and 40 elsewhere, saves, and returns to
          // the menu.
          GameState.savingTick = ProgramUtil.isWindows ? (short) 15 : (short) 40;
          GameState.cosmosExists = false;
          GameUtil.SetMessage(null);
          ProgramUtil.Save();
          GameState.mode = MenuState.MENU;
        }
        if(input.gravKey) {
          // On closing the log, the typed text is written back to the current log line; on
          // opening, transmissions close and that line is loaded for editing.
          if(GameState.captainsLogOpen) {
            GameState.captainsLog[GameState.captainsLogLine] = GameState.typedString;
          } else {
            GameState.transmissionsOpen = false;
            GameState.typedString = GameState.captainsLog[GameState.captainsLogLine];
          }
          GameState.captainsLogOpen = !GameState.captainsLogOpen;
        }
      }
      
      StoryProcessing.Process();

      long now = ProgramUtil.GetMillis();
      // The message counter drops once per 100 ms; when it reaches zero, message, warning and
      // related fields are cleared. A messageTick of 30 therefore lasts about 3.1 seconds.
      if(now >= lastMessageUpdate+100) {
        if(GameState.messageTick > 0) {
          GameState.messageTick--;
        } else {
          GameState.lastMessageResource = 0;
          GameState.messageQuantity = 1;
          GameState.message = null;
          GameState.warning = null;
        }
        lastMessageUpdate = now;
      }
      // Every 200 ms the flash flips, tileFrame cycles 0, 1, 2, and marqueeIndex runs 0 to 1023
      // before wrapping.
      if(now >= lastFlashTime+200) {
        GameState.flash = !GameState.flash;
        GameState.tileFrame++;
        if(GameState.tileFrame > 2) {
          GameState.tileFrame = 0;
        }
        GameState.marqueeIndex++;
        if(GameState.marqueeIndex > 1023) {
          GameState.marqueeIndex = 0;
        }
        lastFlashTime = now;
      }
      // Autosave only runs when the interval is over 10000 ms.
      if(GameState.autosaveInterval > 10000 && now >= lastAutosaveUpdate+GameState.autosaveInterval) {
        ProgramUtil.Save();
        lastAutosaveUpdate = now;
      }

      // The transmission indicator blinks with flash only while the latest transmission is unseen.
      if(GameState.GetLastTransmission() != null) {
        if(GameState.GetLastTransmission().seen) {
          GameState.flashTransmission = false;
        } else {
          GameState.flashTransmission = GameState.flash;
        }
      } else {
        GameState.flashTransmission = false;
      }
    }

    /// <summary>
    /// Each row becomes a node at height 0, with x from column 0 and z from column 1, appended in
    /// order so a ring's nodes get consecutive indices.
    /// </summary>
    private static void AddRing(double[,] ring) {
      for(int i=0; i<ring.GetLength(0); i++) {
        GameState.currentMap.AddNode(ring[i, 0], 0.0, ring[i, 1]);
      }
    }

    /// <summary>
    /// Node indices follow insertion order: inner ring 0 to 7, middle ring 8 to 23, outer ring 24
    /// to 39, top node 40, then 41 to 47; the hard-coded indices below depend on this order.
    /// </summary>
    private void SetUp3DMaps() {
      GameState.currentMap = new Map3D(128, 128, 128, false, true);
      double[,] innerRing = {
        {0.0, 4.0}, {2.9, 2.9}, {4.0, 0.0}, {2.9, -2.9},
        {0.0, -4.0}, {-2.9, -2.9}, {-4.0, 0.0}, {-2.9, 2.9}
      };
      AddRing(innerRing);
      // Links each neighbouring pair of inner nodes, closing with 1 to 0; the third argument takes
      // values like those in middleColours below.
      GameState.currentMap.AddFace(0, 7, 0);
      GameState.currentMap.AddFace(7, 6, 0);
      GameState.currentMap.AddFace(6, 5, 0);
      GameState.currentMap.AddFace(5, 4, 0);
      GameState.currentMap.AddFace(4, 3, 0);
      GameState.currentMap.AddFace(3, 2, 0);
      GameState.currentMap.AddFace(2, 1, 0);
      GameState.currentMap.AddFace(1, 0, 0);
      double[,] middleRing = {
        {1.0, 6.0}, {3.0, 5.0}, {5.0, 3.0}, {6.0, 1.0},
        {6.0, -1.0}, {5.0, -3.0}, {3.0, -5.0}, {1.0, -6.0},
        {-1.0, -6.0}, {-3.0, -5.0}, {-5.0, -3.0}, {-6.0, -1.0},
        {-6.0, 1.0}, {-5.0, 3.0}, {-3.0, 5.0}, {-1.0, 6.0}
      };
      AddRing(middleRing);
      int[] middleColours = {2, 6, 2, 1, 2, 1, 2, 5, 2, 6, 2, 1, 2, 9, 2, 1};
      for(int i=0; i<16; i++) {
        // The modulo closes the ring, so i = 15 links node 23 back to node 8.
        GameState.currentMap.AddFace(8+i, 8+(i+1)%16, middleColours[i]);
      }
      double[,] outerRing = {
        {1.0, 8.0}, {5.0, 7.0}, {7.0, 5.0}, {8.0, 1.0},
        {8.0, -1.0}, {7.0, -5.0}, {5.0, -7.0}, {1.0, -8.0},
        {-1.0, -8.0}, {-5.0, -7.0}, {-7.0, -5.0}, {-8.0, -1.0},
        {-8.0, 1.0}, {-7.0, 5.0}, {-5.0, 7.0}, {-1.0, 8.0}
      };
      AddRing(outerRing);
      // Links middle node 8+i to outer node 24+i, swapping the argument order on odd i.
      for(int i=0; i<16; i++) {
        if(i % 2 == 0) {
          GameState.currentMap.AddFace(8+i, 24+i, 3);
        } else {
          GameState.currentMap.AddFace(24+i, 8+i, 3);
        }
      }
      // Node 40 sits at (0, 10, 0), above the ring plane.
      GameState.currentMap.AddNode(0.0, 10.0, 0.0);
      for(int i=0; i<16; i++) {
        GameState.currentMap.AddLine(true, 8+i, 40, 7, 8);
      }
      for(int i=0; i<16; i++) {
        // Integer division maps two middle nodes to each inner node, e.g. i = 0 and 1 go to node
        // 0, and i = 14 and 15 go to node 7.
        GameState.currentMap.AddLine(true, 8+i, i/2, 7, 8);
      }
      // These groups join pairs of outer and middle nodes, e.g. 38, 22, 37 and 21, with values 7,
      // 8, 10 and 11.
      GameState.currentMap.AddFace(38, 22, 7);
      GameState.currentMap.AddFace(21, 37, 7);
      GameState.currentMap.AddFace(37, 38, 7);
      GameState.currentMap.AddFace(26, 10, 8);
      GameState.currentMap.AddFace(9, 25, 8);
      GameState.currentMap.AddFace(25, 26, 8);
      GameState.currentMap.AddFace(15, 31, 10);
      GameState.currentMap.AddFace(32, 16, 10);
      GameState.currentMap.AddFace(31, 32, 10);
      GameState.currentMap.AddFace(17, 33, 11);
      GameState.currentMap.AddFace(34, 18, 11);
      GameState.currentMap.AddFace(33, 34, 11);
      // Each AddNode pair adds two close points whose new indices, 41 and 42 here, are joined at
      // once.
      GameState.currentMap.AddNode(-5.5, 0.0, 1.0);
      GameState.currentMap.AddNode(-5.0, 0.0, 1.0);
      GameState.currentMap.AddFace(41, 42, 4);
      GameState.currentMap.AddNode(5.5, 0.0, -1.0);
      GameState.currentMap.AddNode(5.0, 0.0, -1.0);
      GameState.currentMap.AddFace(43, 44, 4);
      GameState.currentMap.AddNode(-4.2, 0.0, -5.2);
      GameState.currentMap.AddNode(-5.0, 0.0, -4.5);
      GameState.currentMap.AddFace(45, 46, 9);
      // Node 47 at (2, 0, -10) is joined to outer node 31, which is at (1, -8).
      GameState.currentMap.AddNode(2.0, 0, -10.0);
      GameState.currentMap.AddFace(47, 31, 12);
    }
  }
}
