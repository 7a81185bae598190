// Stand-in of the game server and the credit service: one player's credit on 127.0.0.1, the framed binary protocol of
// src/TCP (WebChannelAGameSide) over a WebSocket on any path, POST /mobileapi/mobcredit, game outcomes read in order
// from an outcome file. Usage: GameServer <port> <outcome file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server
    {
        #region - Message ids and codes (the server's own copy of WebChannelAGameSide's) -

        private const byte Ack = 0x01, NAck = 0x02;
        private const byte Register = 0x10, ReqSelectedGames = 0x11, ReqBetsAndDenominations = 0x12, GetGameMetrics = 0x14,
            CurrentGameId = 0x15, CanPlayF = 0x16, CanPlayP = 0x17, ProposeResult = 0x18, GameEnd = 0x19, PlayDoubleUp = 0x1A,
            PlayRedBlack = 0x1B, GetJackpot = 0x1C, GetTotalFreeGamesWin = 0x1D;
        private const byte ServiceMessage = 0x40, GameSelect = 0x41, BetsAndDenominations = 0x42, GameMetrics = 0x43,
            GameApprovedF = 0x44, Approved = 0x45, IllegalBet = 0x46, NoStart = 0x47, DoubleUp = 0x48, RedBlack = 0x49,
            Jackpot = 0x4A, PokerDeal = 0x4B, TotalFreeGamesWin = 0x4C, Recall = 0x4D;
        private const byte GratisSpin = 2, PokerHand = 3; // ProposeResult game types: 1 reel spin, 2 gratis spin, 3 poker, 4 double-up
        private const byte PokerRecall = 5;                 // recall game type (CurrentGameType.Poker)
        private const int Limit = 100000, GambleAttempts = 5;

        #endregion

        private class Outcome
        {
            public List<string> Args = new List<string>();
            public List<KeyValuePair<string, string>> Values = new List<KeyValuePair<string, string>>();
            public string Get(string key) { return Values.Where(v => v.Key == key).Select(v => v.Value).FirstOrDefault(); }
            public bool Has(string flag) { return Args.Contains(flag); }
        }

        private readonly object _lock = new object();
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<WebSocket> _sockets = new List<WebSocket>();
        private readonly Dictionary<string, List<Outcome>> _queues = new Dictionary<string, List<Outcome>>();
        private readonly Dictionary<string, int> _taken = new Dictionary<string, int>();
        private int[] _bets = { 1, 2, 5, 10, 20, 50, 100 }, _denominations = { 100 };
        private string _currency = "EUR";
        private long _credit = 10000, _pending, _win, _freeWin, _jackpotValue;
        private byte _jackpotType = 255, _attempts;
        private bool _pokerDraw;
        private byte[] _lastCard = new byte[2], _history = new byte[6], _lastRequest, _lastReply, _lastMatrix;
        private long _lastTotalBet;
        private byte _lastLines = 1;

        public long Credit { get { lock (_lock) return _credit; } }
        public bool NAckNext { get; set; }   // test hook: answer the next new request with NAck
        public bool BadSumNext { get; set; } // test hook: send the next reply once with a wrong checksum
        public int Resends { get; private set; }
        public Action<string> Log = s => { };

        public Server(int port, string outcomeFile)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            foreach (var raw in File.ReadAllLines(outcomeFile))
            {
                var words = raw.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "credit") _credit = long.Parse(words[1]);
                else if (words[0] == "bets") _bets = words.Skip(1).Select(int.Parse).ToArray();
                else if (words[0] == "denominations") _denominations = words.Skip(1).Select(int.Parse).ToArray();
                else if (words[0] == "currency") _currency = words[1];
                else
                {
                    var o = new Outcome();
                    foreach (var w in words.Skip(1))
                    {
                        var i = w.IndexOf('=');
                        if (i < 0) o.Args.Add(w); else o.Values.Add(new KeyValuePair<string, string>(w.Substring(0, i), w.Substring(i + 1)));
                    }
                    var key = words[0] == "jackpot" ? "jackpot" + o.Args[0] : words[0];
                    if (!_queues.ContainsKey(key)) _queues[key] = new List<Outcome>();
                    _queues[key].Add(o);
                }
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length != 2) { Console.Error.WriteLine("usage: GameServer <port> <outcome file>"); return 2; }
            var server = new Server(int.Parse(args[0]), args[1]) { Log = Console.WriteLine };
            server.Start();
            Console.WriteLine("GameServer on http://127.0.0.1:" + args[0] + "/ (WebSocket on any path, POST /mobileapi/mobcredit)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await _listener.GetContextAsync(); } catch (Exception) { return; }
                    var _ = Task.Run(() => Serve(ctx));
                }
            });
        }

        // A server going down says so on its open connections (close frame), waits (at most a second) for their
        // answer, so that no connection drops before it has read the close, and stops listening.
        public void Stop()
        {
            lock (_sockets) foreach (var ws in _sockets) try { ws.CloseOutputAsync(WebSocketCloseStatus.EndpointUnavailable, "server stopped", CancellationToken.None).Wait(1000); } catch (Exception) { }
            lock (_sockets) foreach (var ws in _sockets) SpinWait.SpinUntil(() => ws.State != WebSocketState.CloseSent, 1000);
            _listener.Close();
        }

        // A server process that ends: its connections drop without a close frame and it stops listening.
        public void Kill()
        {
            lock (_sockets) foreach (var ws in _sockets) ws.Abort();
            _listener.Close();
        }

        private async Task Serve(HttpListenerContext ctx)
        {
            try
            {
                if (ctx.Request.IsWebSocketRequest) { await Play((await ctx.AcceptWebSocketAsync(null)).WebSocket); return; }
                if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath == "/mobileapi/mobcredit")
                {
                    var json = JsonDocument.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd()).RootElement;
                    var amount = json.GetProperty("Amount").GetInt64();
                    long credit;
                    lock (_lock) credit = _credit += json.GetProperty("CreditUpdateType").GetInt32() == 2 ? -amount : amount;
                    Log("credit " + json + " -> " + credit);
                    var body = Encoding.UTF8.GetBytes("{\"Credit\":" + credit + "}");
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                }
                else ctx.Response.StatusCode = 404;
                ctx.Response.Close();
            }
            catch (Exception ex) { Log("error: " + ex.Message); }
        }

        // One connection: frames in, one reply per request out.
        private async Task Play(WebSocket ws)
        {
            lock (_lock) _lastRequest = _lastReply = null;
            lock (_sockets) _sockets.Add(ws);
            var buffer = new byte[4096];
            var data = new List<byte>();
            while (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseSent)
            {
                var r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    if (ws.State == WebSocketState.CloseReceived) await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                    return;
                }
                data.AddRange(buffer.Take(r.Count));
                while (data.Count >= 22 && data.Count >= 22 + (data[19] << 8 | data[20]))
                {
                    var frame = data.Take(22 + (data[19] << 8 | data[20])).ToArray();
                    data.RemoveRange(0, frame.Length);
                    byte[] reply;
                    lock (_lock) reply = Answer(frame);
                    if (ws.State == WebSocketState.Open) await ws.SendAsync(new ArraySegment<byte>(reply), WebSocketMessageType.Binary, true, CancellationToken.None);
                }
            }
        }

        private byte[] Answer(byte[] f)
        {
            if (f[f.Length - 1] != Sum(f, f.Length - 1)) { Log("bad checksum -> NAck"); return Frame(f, NAck, null); }
            var again = _lastRequest != null && f.SequenceEqual(_lastRequest);
            if (again) Resends++;
            if (again && _lastReply != null) return _lastReply;
            _lastRequest = f;
            _lastReply = null;
            if (NAckNext) { NAckNext = false; return Frame(f, NAck, null); }
            var reply = _lastReply = Handle(f, f.Skip(21).Take(f.Length - 22).ToArray());
            Log("#" + f[2] + " " + f[1].ToString("X2") + " -> " + reply[1].ToString("X2") + ", credit " + _credit);
            if (!BadSumNext) return reply;
            BadSumNext = false;
            var bad = (byte[])reply.Clone();
            bad[bad.Length - 1]++;
            return bad;
        }

        private byte[] Handle(byte[] f, byte[] p)
        {
            switch (f[1])
            {
                case Register: return Frame(f, ServiceMessage, new byte[] { 2, 0 });
                case ReqSelectedGames: return Frame(f, GameSelect, new[] { f[0] });
                case ReqBetsAndDenominations:
                    var d = new List<byte> { f[0] };
                    d.AddRange(Encoding.ASCII.GetBytes(_currency));
                    d.Add((byte)_denominations.Length);
                    foreach (var denomination in _denominations) d.AddRange(Int(denomination, 4));
                    d.Add((byte)_bets.Length);
                    foreach (var bet in _bets) d.AddRange(Int(bet, 4));
                    d.Add((byte)_denominations.Length); // bets per denomination: the count, then each denomination's number of bets
                    foreach (var denomination in _denominations) d.Add((byte)_bets.Length);
                    return Frame(f, BetsAndDenominations, d.ToArray());
                case GetGameMetrics: return Metrics(f);
                case GameEnd: Settle(); return Metrics(f);
                case CanPlayF: return Spin(f, Long(p, 0, 4) * p[4], p[4]);
                case CanPlayP: return Poker(f, Long(p, 0, 4));
                case ProposeResult:
                    // the win is the outcome's; a first poker hand given up for the draw (proposed 0) pays nothing
                    var proposed = Long(p, 17, 8);
                    var win = p[0] == PokerHand && _pokerDraw && proposed == 0 ? 0 : _win;
                    if (proposed != win) Log("ProposeResult: the game proposes " + proposed + ", the outcome wins " + win);
                    _pending = win + _jackpotValue;
                    if (p[0] == GratisSpin) _freeWin += win;
                    if (win > 0) _pokerDraw = false;
                    var a = Concat(CreditBytes(win), Int(0, 4), new byte[1], Int(_jackpotValue, 8), new[] { _jackpotType });
                    _jackpotValue = 0;
                    _jackpotType = 255;
                    return Frame(f, Approved, a);
                case PlayDoubleUp:
                case PlayRedBlack: return Gamble(f, Long(p, 0, 4));
                case GetJackpot:
                    var jackpot = Next("jackpot" + p[0]);
                    return Frame(f, Jackpot, Concat(new[] { p[0] }, Int(jackpot == null ? 10000 : long.Parse(jackpot.Args[1]), 8)));
                case GetTotalFreeGamesWin: return Frame(f, TotalFreeGamesWin, Int(_freeWin, 4));
                case CurrentGameId:
                    // the player's last game: the next recall entry of the outcome file, else the last finished regular game
                    var recall = _queues.ContainsKey("recall") && Taken("recall") < _queues["recall"].Count ? Next("recall") : null;
                    var r = new byte[80];
                    r[0] = recall == null ? (byte)0 : byte.Parse(recall.Args[0]);
                    Array.Copy(Int(recall == null ? (_lastTotalBet > 0 ? _lastTotalBet : _bets[0] * _lastLines) : long.Parse(recall.Args[1]), 4), 0, r, 1, 4);
                    r[5] = recall == null ? _lastLines : byte.Parse(recall.Args[2]);
                    r[10] = recall == null ? (byte)1 : byte.Parse(recall.Args[3]);
                    for (var i = 0; i < 5; i++) r[38 + i] = r[73 + i] = 255;
                    if (r[0] == PokerRecall) // cards, holds, win, win type and holding allowed, where FillPokerCommand reads them
                    {
                        Array.Copy(Concat(Cards(recall.Get("cards"), 5), Bytes(recall.Get("holds"), 5, 0), Int(_win = long.Parse(recall.Get("win") ?? "0"), 4),
                            new[] { byte.Parse(recall.Get("type") ?? "0") }), 0, r, 15, 20);
                        r[43] = (byte)((_pokerDraw = recall.Has("hold")) ? 1 : 0); // the next CanPlayP draws this hand
                    }
                    // a gamble's recall (game type 4) carries the reels after its red/black fields
                    else Array.Copy(recall == null ? _lastMatrix ?? Bytes(_queues.ContainsKey("spin") ? _queues["spin"][0].Get("m") : null, 15, 0) : Bytes(recall.Get("m"), 15, 0), 0, r, r[0] == 4 ? 38 : 16, 15);
                    // a regular game's recall: its scatter win (proposed before the player left, paid at the game end), positions and
                    // multipliers, where RecallCommand reads them
                    if (recall != null && r[0] == 0)
                        Array.Copy(Concat(Int(_pending = long.Parse(recall.Get("scatter") ?? "0"), 4), new byte[3], Bytes(recall.Get("spos"), 5, 255), Bytes(recall.Get("smul"), 4, 0)), 0, r, 31, 16);
                    var possible = recall == null ? null : recall.Get("possible");
                    // an open gamble: the win at stake, the possible win (the round's money: not in the credit, staked on by continuing), the limit, the attempts left
                    if (possible != null)
                    {
                        Array.Copy(Int(long.Parse(recall.Get("win") ?? "0"), 4), 0, r, 6, 4);
                        Array.Copy(Concat(Int(_pending = long.Parse(possible), 4), Int(Limit, 4), new[] { _attempts = GambleAttempts - 1 }), 0, r, 29, 9);
                    }
                    return Frame(f, Recall, r);
                default: return Frame(f, Ack, null);
            }
        }

        private byte[] Spin(byte[] f, long totalBet, byte lineCount)
        {
            Settle();
            _attempts = GambleAttempts;
            var o = Next("spin") ?? new Outcome();
            if (!o.Has("gratis"))
            {
                if (totalBet > _credit) { if (_taken.ContainsKey("spin")) _taken["spin"]--; return Frame(f, IllegalBet, null); }
                _credit -= totalBet;
            }
            if (o.Has("bonus") && !o.Has("gratis")) _freeWin = 0;
            TakeJackpot(o);
            var lines = o.Values.Where(v => v.Key == "line").Select(v => v.Value.Split(':')).ToList();
            // the spin wins its lines and its scatter, but for the games that do not count the scatter as a win (StartPlayCommand)
            _win = lines.Sum(l => long.Parse(l[1])) + (new[] { 8, 9, 10, 12, 23 }.Contains(f[0]) ? 0 : long.Parse(o.Get("scatter") ?? "0"));
            var d = new byte[55 + 8 * lines.Count];
            Array.Copy(_lastMatrix = Bytes(o.Get("m"), 15, 0), d, 15);
            _lastTotalBet = totalBet;
            _lastLines = lineCount;
            Array.Copy(Int(long.Parse(o.Get("scatter") ?? "0"), 4), 0, d, 15, 4);
            d[19] = (byte)(o.Has("bonus") ? 1 : 0);
            d[20] = byte.Parse(o.Get("free") ?? "0");
            d[21] = (byte)(o.Has("gratis") ? 1 : 0);
            Array.Copy(Bytes(o.Get("spos"), 5, 255), 0, d, 22, 5);
            Array.Copy(Bytes(o.Get("smul"), 4, 0), 0, d, 27, 4);
            Array.Copy(Bytes(o.Get("ww"), 10, 255), 0, d, 31, 10);
            Array.Copy(Bytes(o.Get("alp"), 5, 0), 0, d, 41, 5);
            Array.Copy(Int(_credit, 8), 0, d, 46, 8);
            d[54] = (byte)lines.Count;
            for (var i = 0; i < lines.Count; i++)
            {
                var pos = Bytes(lines[i].Length > 2 ? lines[i][2] : null, 5, 15);
                d[55 + 8 * i] = byte.Parse(lines[i][0]);
                Array.Copy(Int(long.Parse(lines[i][1]), 4), 0, d, 56 + 8 * i, 4);
                d[60 + 8 * i] = (byte)(pos[0] & 15);
                d[61 + 8 * i] = (byte)(pos[1] << 4 | pos[2] & 15);
                d[62 + 8 * i] = (byte)(pos[3] << 4 | pos[4] & 15);
            }
            return Frame(f, GameApprovedF, d);
        }

        private byte[] Poker(byte[] f, long totalBet)
        {
            Settle();
            var deal = !_pokerDraw;
            if (deal)
            {
                _attempts = GambleAttempts;
                if (totalBet > _credit) return Frame(f, IllegalBet, null);
                _credit -= totalBet;
            }
            _pokerDraw = deal;
            var o = Next("poker") ?? new Outcome();
            TakeJackpot(o);
            return Frame(f, PokerDeal, Concat(Cards(o.Get("cards"), 5), Bytes(o.Get("holds"), 5, 0),
                Int(_win = long.Parse(o.Get("win") ?? "0"), 4), new[] { byte.Parse(o.Get("type") ?? "0") }, Int(_credit, 8),
                new[] { (byte)(deal ? 1 : 0) }));
        }

        // Double-up (5 cards) and red/black: the amount is staked from the credit; a won round doubles it.
        private byte[] Gamble(byte[] f, long amount)
        {
            Settle();
            if (amount > _credit) return Frame(f, NoStart, null);
            _credit -= amount;
            _pending = amount; // given back by a collect (GameEnd) unless a ProposeResult decides the round
            var o = Next(f[1] == PlayDoubleUp ? "double" : "redblack") ?? new Outcome();
            var tail = Concat(Int(amount, 4), Int(_win = o.Has("win") ? 2 * amount : 0, 4), Int(Limit, 4));
            if (f[1] == PlayDoubleUp) return Frame(f, DoubleUp, Concat(Cards(o.Get("cards"), 5), tail));
            if (_attempts > 0) _attempts--;
            var card = Cards(o.Get("card"), 1);
            var reply = Frame(f, RedBlack, Concat(card, _lastCard, _history, tail, new[] { _attempts }));
            _history = Concat(_lastCard, _history.Take(4).ToArray());
            _lastCard = card;
            return reply;
        }

        #region - Helpers -

        private Outcome Next(string key)
        {
            if (!_queues.ContainsKey(key)) return null;
            var i = Taken(key);
            _taken[key] = i + 1;
            return _queues[key][i % _queues[key].Count];
        }

        private int Taken(string key)
        {
            return _taken.ContainsKey(key) ? _taken[key] : 0;
        }

        private void TakeJackpot(Outcome o)
        {
            var jp = o.Get("jp");
            if (jp == null) return;
            _jackpotType = byte.Parse(jp.Split(':')[0]);
            _jackpotValue = long.Parse(jp.Split(':')[1]);
        }

        private void Settle()
        {
            _credit += _pending;
            _pending = 0;
        }

        private byte[] Metrics(byte[] f)
        {
            return Frame(f, GameMetrics, Concat(CreditBytes(0), new byte[7]));
        }

        // CreditStruct: credit meter, club meter, super game, max win bank, total game win, total super game win.
        private byte[] CreditBytes(long totalGameWin)
        {
            return Concat(Int(_credit, 8), Int(0, 8), new byte[1], Int(0, 8), Int(totalGameWin, 8), Int(0, 8));
        }

        private static byte[] Cards(string text, int count)
        {
            return Bytes(text == null ? null : text.Replace(':', ','), 2 * count, 0);
        }

        private static byte[] Bytes(string csv, int count, byte fill)
        {
            var result = Enumerable.Repeat(fill, count).ToArray();
            if (csv != null) csv.Split(',').Take(count).Select(byte.Parse).ToArray().CopyTo(result, 0);
            return result;
        }

        private static byte[] Int(long value, int size)
        {
            var b = new byte[size];
            for (var i = 0; i < size; i++) b[i] = (byte)(value >> 8 * (size - 1 - i));
            return b;
        }

        private static long Long(byte[] b, int at, int size)
        {
            long v = 0;
            for (var i = 0; i < size; i++) v = v << 8 | b[at + i];
            return v;
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(x => x).ToArray();
        }

        private static byte Sum(byte[] b, int count)
        {
            byte s = 0;
            for (var i = 0; i < count; i++) s += b[i];
            return s;
        }

        // Frame: game id, message id, the request's serial, user Guid (16), payload length (2, big-endian), payload, checksum.
        private static byte[] Frame(byte[] request, byte id, byte[] payload)
        {
            payload = payload ?? new byte[0];
            var m = Concat(new[] { request[0], id, request[2] }, request.Skip(3).Take(16).ToArray(), Int(payload.Length, 2), payload, new byte[1]);
            m[m.Length - 1] = Sum(m, m.Length - 1);
            return m;
        }

        #endregion
    }
}
