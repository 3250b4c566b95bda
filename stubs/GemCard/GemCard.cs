// Stand-in for the GemCard NFC card-reader library (a device): the reader names come from
// GEMCARD_READERS (separated by ';') and the card is the file named by GEMCARD_CARD_FILE.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace GemCard
{
    public enum SHARE { Exclusive, Shared, Direct }

    public enum PROTOCOL { Undefined, T0, T1, T0orT1 }

    public enum DISCONNECT { Leave, Reset, Unpower, Eject }

    public class CardInsertedEventArgs : EventArgs { }

    public class CardRemovedEventArgs : EventArgs { }

    public class APDUCommand
    {
        public APDUCommand(byte cla, byte ins, byte p1, byte p2, byte[] data, byte le)
        {
            Class = cla; Ins = ins; P1 = p1; P2 = p2; Data = data; Le = le;
        }

        public byte Class { get; }
        public byte Ins { get; }
        public byte P1 { get; }
        public byte P2 { get; }
        public byte[] Data { get; }
        public byte Le { get; }
    }

    public class APDUResponse
    {
        public APDUResponse(byte[] data, byte sw1, byte sw2)
        {
            Data = data ?? new byte[0]; SW1 = sw1; SW2 = sw2;
        }

        public byte[] Data { get; }
        public byte SW1 { get; }
        public byte SW2 { get; }

        // The response data as text, i.e. the card UID for the get-UID command.
        public override string ToString() => Encoding.UTF8.GetString(Data);
    }

    public class CardNative
    {
        Thread poller;
        volatile bool stopping;
        bool connected;

        public event EventHandler<CardInsertedEventArgs> OnCardInserted;
        public event EventHandler<CardRemovedEventArgs> OnCardRemoved;

        static string CardFile => Environment.GetEnvironmentVariable("GEMCARD_CARD_FILE");

        static bool CardPresent => !string.IsNullOrEmpty(CardFile) && File.Exists(CardFile);

        public string[] ListReaders()
        {
            string readers = Environment.GetEnvironmentVariable("GEMCARD_READERS") ?? "";
            return readers.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void Connect(string reader, SHARE share, PROTOCOL protocol)
        {
            if (!ListReaders().Contains(reader)) throw new InvalidOperationException("Unknown reader: " + reader);
            if (!CardPresent) throw new InvalidOperationException("No card in reader " + reader);
            connected = true;
        }

        public APDUResponse Transmit(APDUCommand cmd)
        {
            if (!connected) throw new InvalidOperationException("Not connected to a card");
            // Only the get-UID command is answered here, with the trimmed card file text as UID.
            // Any other command gets status 6D00 instead of being sent to a card as the library
            // does.
            if (cmd.Class == 0xFF && cmd.Ins == 0xCA && cmd.P1 == 0 && cmd.P2 == 0)
                return new APDUResponse(Encoding.UTF8.GetBytes(File.ReadAllText(CardFile).Trim()), 0x90, 0x00);
            return new APDUResponse(null, 0x6D, 0x00);
        }

        public void Disconnect(DISCONNECT d)
        {
            connected = false;
        }

        public void StartCardEvents(string reader)
        {
            StopCardEvents();
            stopping = false;
            poller = new Thread(Poll) { IsBackground = true, Name = "GemCard events " + reader };
            poller.Start();
        }

        public void StopCardEvents()
        {
            Thread t = poller;
            poller = null;
            stopping = true;
            // The timeout avoids a deadlock when the poller is blocked in a handler that waits on this thread.
            if (t != null && t != Thread.CurrentThread) t.Join(1000);
        }

        void Poll()
        {
            bool present = false;
            while (!stopping)
            {
                bool now = CardPresent;
                if (now && !present) OnCardInserted?.Invoke(this, new CardInsertedEventArgs());
                else if (!now && present) OnCardRemoved?.Invoke(this, new CardRemovedEventArgs());
                present = now;
                Thread.Sleep(100);
            }
        }
    }
}
