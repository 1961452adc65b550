/*
 * Exercises RemotingSecurityLayer over streams. One layer writes frames into a MemoryStream, and a
 * second layer set up with the same properties reads them back. Keys builds those properties,
 * using one key for both directions, so a reader accepts what a writer with the same properties
 * sent. The tests cover tamper detection with and without encryption, refusal of a replayed frame,
 * pending output being sent before the protection is renewed, and a Write on one layer not waiting
 * on a Read that another layer is blocked in.
 */
namespace Syritia.Tests.Online
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Syritia.Internal.Remoting;
    using Syritia.Remoting;
    using Syritia.Security.Cryptography;
    using Xunit;

    /// <summary>The security layer of a connection: signing, encryption and the order of messages.</summary>
    public class SecurityTests
    {
        /// <summary>
        /// The plaintext's substring "Solvador" shows whether a frame carries the message in the
        /// clear.
        /// </summary>
        private static readonly byte[] Plain = Encoding.ASCII.GetBytes("Solvador.Pcos.Resource.LoadCount");

        private static DataProtectingProperties Keys(bool encrypt)
        {
            DataProtectingProperties properties = new DataProtectingProperties();
            properties.AuthenticationAlgorithm = new ProtectionAlgorithm("HMACSHA1", 12, 0);
            // The same key object serves incoming and outgoing traffic, so a layer can check what
            // another layer with these properties signed. Encryption properties are added only
            // when encrypt is true.
            properties.AuthenticationKeyOut = properties.AuthenticationKeyIn = new ProtectionKey(new byte[20]);
            if (encrypt)
            {
                properties.EncryptionAlgorithm = new ProtectionAlgorithm("AES", 0, 16);
                properties.EncryptionKeyOut = properties.EncryptionKeyIn = new ProtectionKey(new byte[16]);
            }
            return properties;
        }

        /// <summary>
        /// Flushes after every Write, so each message is sent on its own. The replay test copies
        /// one such frame twice.
        /// </summary>
        private static byte[] Send(bool encrypt, int messages)
        {
            MemoryStream wire = new MemoryStream();
            RemotingSecurityLayer sender = new RemotingSecurityLayer(wire);
            sender.InitializeProtection(1024, Keys(encrypt));
            for (int i = 0; i < messages; i++)
            {
                sender.Write(Plain, 0, Plain.Length);
                sender.Flush();
            }
            return wire.ToArray();
        }

        /// <summary>
        /// Performs a single Read into a buffer the size of the plaintext and trims the result to
        /// the count actually returned.
        /// </summary>
        private static byte[] Receive(bool encrypt, byte[] frames)
        {
            RemotingSecurityLayer receiver = new RemotingSecurityLayer(new MemoryStream(frames));
            receiver.InitializeProtection(1024, Keys(encrypt));
            byte[] buffer = new byte[Plain.Length];
            int read = receiver.Read(buffer, 0, buffer.Length);
            Array.Resize(ref buffer, read);
            return buffer;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LayerSignsAndChecksEachMessage(bool encrypt)
        {
            byte[] frame = Send(encrypt, 1);
            Assert.Equal(Plain, Receive(encrypt, frame));
            // The plaintext may appear in the frame only when encryption is off.
            Assert.Equal(encrypt, Encoding.ASCII.GetString(frame).IndexOf("Solvador", StringComparison.Ordinal) < 0);

            // Flips one bit of the byte 20 before the frame's end. The receiver must then refuse
            // the frame with a security exception rather than return data.
            frame[frame.Length - 20] ^= 1;
            Assert.Throws<SyritiaRemotingSecurityException>(() => Receive(encrypt, frame));
        }

        [Fact]
        public void LayerRefusesAReplayedMessage()
        {
            byte[] frame = Send(false, 1);
            // The identical frame is placed twice in a row. The first copy reads normally, and the
            // second must be refused.
            byte[] twice = new byte[frame.Length * 2];
            frame.CopyTo(twice, 0);
            frame.CopyTo(twice, frame.Length);
            RemotingSecurityLayer receiver = new RemotingSecurityLayer(new MemoryStream(twice));
            receiver.InitializeProtection(1024, Keys(false));
            byte[] buffer = new byte[Plain.Length];
            receiver.Read(buffer, 0, buffer.Length);
            Assert.Throws<SyritiaRemotingSecurityException>(() => receiver.Read(buffer, 0, buffer.Length));
        }

        [Fact]
        public void OutputPendingWhenTheProtectionIsRenewedIsSentFirst()
        {
            MemoryStream wire = new MemoryStream();
            RemotingSecurityLayer sender = new RemotingSecurityLayer(wire);
            sender.InitializeProtection(1024, Keys(true));
            sender.Write(Plain, 0, Plain.Length);
            // The protection is renewed while the first message is still buffered. That message
            // must go out first, under the protection it was written with.
            sender.InitializeProtection(1024, Keys(true));
            sender.Write(Plain, 0, Plain.Length);
            sender.Flush();

            RemotingSecurityLayer receiver = new RemotingSecurityLayer(new MemoryStream(wire.ToArray()));
            byte[] buffer = new byte[Plain.Length];
            receiver.InitializeProtection(1024, Keys(true));
            Assert.Equal(Plain.Length, receiver.Read(buffer, 0, buffer.Length));
            Assert.Equal(Plain, buffer);
            // The receiver renews its protection at the same point, between the two messages, so
            // both decode to the plaintext.
            receiver.InitializeProtection(1024, Keys(true));
            Assert.Equal(Plain.Length, receiver.Read(buffer, 0, buffer.Length));
            Assert.Equal(Plain, buffer);
        }

        [Fact]
        public void ReadWaitingForAReplyHoldsUpNoOtherConnection()
        {
            using (AnonymousPipeServerStream replies = new AnonymousPipeServerStream(PipeDirection.Out))
            using (AnonymousPipeClientStream waiting = new AnonymousPipeClientStream(PipeDirection.In, replies.ClientSafePipeHandle))
            {
                RemotingSecurityLayer first = new RemotingSecurityLayer(waiting);
                // Nothing has been written to the pipe yet, so this Read blocks. The 500 ms pause
                // lets it start before the Write.
                Task<int> read = Task.Run(() => first.Read(new byte[1], 0, 1));
                Thread.Sleep(500);

                // A Write on an unrelated layer must finish within 5 s while the first layer is
                // still blocked in its Read.
                Task write = Task.Run(() => new RemotingSecurityLayer(new MemoryStream()).Write(Plain, 0, Plain.Length));
                Assert.True(write.Wait(5000));
                // One byte on the pipe ends the blocked Read, which must report one byte read.
                replies.WriteByte(1);
                Assert.Equal(1, read.Result);
            }
        }
    }
}
