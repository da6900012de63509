using System;

namespace Startron
{
    /// <summary>
    /// Shared game helpers: messages and warnings, the bridge chat, the current system and entity,
    /// transmissions, crew portrait frames and random damage.
    /// </summary>
    static class GameUtil
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Shows a message for about 3 s (messageTick counts down every 100 ms); null clears it.
        /// A new message also clears the warning, which would otherwise cover it.
        /// </summary>
        public static void SetMessage(string text)
        {
            GameState.message = text;
            GameState.warning = null;
            GameState.messageTick = 30;
        }

        /// <summary>
        /// Shows a warning for about 3 s; it is drawn over any message.
        /// </summary>
        public static void SetWarning(string text)
        {
            GameState.warning = text;
            GameState.messageTick = 30;
        }

        /// <summary>
        /// Adds a line to the six lines of the bridge chat; when they are full the oldest goes.
        /// </summary>
        public static void AddLeftBridgeMessage(string text)
        {
            string[] chat = GameState.leftBridgeChat;
            for (int i = 0; i < chat.Length; i++)
            {
                if (chat[i] == null)
                {
                    chat[i] = text;
                    return;
                }
            }
            for (int i = 1; i < chat.Length; i++)
            {
                chat[i - 1] = chat[i];
            }
            chat[chat.Length - 1] = text;
        }

        public static System GetCurrentSystem()
        {
            return GameState.systems[GameState.inSystem];
        }

        public static Entity GetCurrentEntity()
        {
            return GetCurrentEntity(GetCurrentSystem());
        }

        /// <summary>
        /// The entity at inEntity, or null when there is none (inEntity is -1 or past the end, or
        /// the slot was emptied by looting).
        /// </summary>
        public static Entity GetCurrentEntity(System system)
        {
            if (GameState.inEntity < 0 || GameState.inEntity >= system.entities.Length)
            {
                return null;
            }
            return system.entities[GameState.inEntity];
        }

        /// <summary>
        /// A transmission with no source.
        /// </summary>
        public static void SendTransmission(byte frame, string text)
        {
            SendTransmission(frame, -1, -1, text);
        }

        /// <summary>
        /// A transmission from a system, which the galaxy map marks.
        /// </summary>
        public static void SendTransmission(byte frame, int systemIndex, string text)
        {
            SendTransmission(frame, systemIndex, -1, text);
        }

        /// <summary>
        /// Adds an unseen transmission and shows it.
        /// </summary>
        public static void SendTransmission(byte frame, int systemIndex, int entityIndex, string text)
        {
            GameState.transmissions.Add(new Transmission(frame, systemIndex, entityIndex, -1, -1, text));
            GameState.viewingTransmission = GameState.transmissions.Count - 1;
        }

        /// <summary>
        /// One of the four portrait frames of a set: set 0 gives 0 to 3, set 3 gives 12 to 15.
        /// </summary>
        public static byte GetRandomFrame(int set)
        {
            return (byte)(set * 4 + random.Next(4));
        }

        /// <summary>
        /// Called once a clock tick (about a second): a 1 in 400 chance that one of the four
        /// ship systems (1 cosmos drive, 2 system drive, 3 communications, 4 telepopper) breaks.
        /// </summary>
        public static void CheckForDamage()
        {
            if (random.Next(400) != 0)
            {
                return;
            }
            int damage = random.Next(1, 5);
            if (AttributeUtil.Contains(GameState.damages, damage))
            {
                return;
            }
            AttributeUtil.Add(GameState.damages, damage);
            switch (damage)
            {
                case 1:
                    SetWarning(GameState.text.GetText("cosmosDriveDamage"));
                    break;
                case 2:
                    SetWarning(GameState.text.GetText("systemDriveDamage"));
                    break;
                case 3:
                    SetWarning(GameState.text.GetText("communicationsDamage"));
                    break;
                case 4:
                    SetWarning(GameState.text.GetText("telepopperDamage"));
                    break;
            }
        }
    }
}
