// Stand-in for the game's web service (not rebuilt): the stand-in's own small data (profiles, classrooms,
// assignments, a pending content update, contests, images) and what clients post to it, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace GameServerStandIn
{
    /// <summary>Contest status codes as the client casts them to EnumContestStatus.</summary>
    public static class ContestStatus
    {
        public const int NOT_STARTED = 0;
        public const int STARTED = 1;
        public const int ENDED = 3;
    }

    public sealed class ProfileRecord
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Grade { get; set; }
        public int Gold { get; set; }
        public int TotalTime { get; set; }
        public int ContSessions { get; set; }
        public int? IdClassroom { get; set; }
        public string CardsUnblocked { get; set; } = string.Empty;
        public int DeckUnblocked { get; set; }
        public int Deleted { get; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>Profile token, sent back as Bearer on contest calls.</summary>
        public string Token { get; set; }
        public List<AssignmentProgress> Assignments { get; } = new List<AssignmentProgress>();
        public List<EnemyProgress> Enemies { get; } = new List<EnemyProgress>();
        /// <summary>Devices associated through profile/associateDeviceById ("imei|serial|mac").</summary>
        public List<string> Devices { get; } = new List<string>();
    }

    public sealed class AssignmentProgress
    {
        public int IdAssignment { get; set; }
        public DateTime Created { get; set; }
        public int Completed { get; set; }
        /// <summary>JSON text, e.g. [[100101,1,12],[100102,0,20]].</summary>
        public string ExerciseState { get; set; }
    }

    public sealed class EnemyProgress
    {
        public int IdEnemy { get; set; }
        public int CounterDefeats { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
    }

    public sealed class ClassroomRecord
    {
        public int Id { get; set; }
        public string UniqueCode { get; set; }
        public string Name { get; set; }
        public int IdGrade { get; set; }
        public string Section { get; set; }
        public int Block { get; set; }
        public int Closed { get; }
        public int Deleted { get; }
        /// <summary>A classroom of the schools' (web) version: its profiles cannot be downloaded (422 validation.web_classroom).</summary>
        public bool WebClassroom { get; set; }
        public int IdSchool { get; set; }
        public string SchoolName { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Finalization { get; set; }
        public List<int> AssignmentIds { get; } = new List<int>();
    }

    public sealed class AssignmentRecord
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int IdGrade { get; set; }
        public int IdSubject { get; set; }
        public int IdTopic { get; set; }
        public int? IdAdvice { get; set; }
        public int IdGui { get; } = 1;
        public int SubId { get; set; } = 1;
        public int Deleted { get; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public List<ExerciseRecord> Exercises { get; } = new List<ExerciseRecord>();
    }

    public sealed class ExerciseRecord
    {
        public int Id { get; set; }
        public string Enunciate { get; set; }
        /// <summary>Image file name under img/, or null.</summary>
        public string Graphic { get; set; }
        public List<AlternativeRecord> Alternatives { get; } = new List<AlternativeRecord>();
        public int CorrectAlternative { get { var a = Alternatives.FirstOrDefault(x => x.IsCorrect); return a == null ? 0 : a.Id; } }
    }

    public sealed class AlternativeRecord
    {
        public int Id { get; set; }
        public string Desc { get; set; }
        /// <summary>Image file name under img/, or null.</summary>
        public string Graphic { get; }
        public bool IsCorrect { get; set; }
    }

    public sealed class AdviceRecord
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>Image file name under img/, or null.</summary>
        public string Graphic { get; set; }
        public int Deleted { get; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
    }

    public sealed class FinalResult
    {
        public int Ranking { get; set; }
        public double Score { get; set; }
        public int CorrectExercises { get; set; }
        public int CorrectAssignments { get; set; }
        public int LastEnemyDefeated { get; set; } = 1;
    }

    public sealed class ContestRecord
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IsPublic { get; set; }
        public DateTime Started { get; set; }
        public DateTime? Finished { get; set; }
        /// <summary>One of <see cref="ContestStatus"/>.</summary>
        public int Status { get; set; }
        public List<int> SubjectList { get; } = new List<int>();
        public List<int> PackageIds { get; } = new List<int>();
        public List<int> EnrolledProfileIds { get; } = new List<int>();
        /// <summary>Published results per profile id (finished contests).</summary>
        public Dictionary<int, FinalResult> FinalResults { get; } = new Dictionary<int, FinalResult>();
    }

    public sealed class ProgressUpload
    {
        public int ProfileId { get; set; }
        public string TableName { get; set; }
    }

    public sealed class PackageResult
    {
        public int ContestId { get; set; }
        public int ProfileId { get; set; }
        public int PackageId { get; set; }
        /// <summary>Parsed entries: [id_exercise, status, timeSpent...].</summary>
        public List<int[]> Entries { get; set; } = new List<int[]>();
        public int Points { get; set; }
        public double Score { get; set; }
        public double Bonus { get; set; }
    }

    public sealed class EnemyResult
    {
        public int ContestId { get; set; }
        public int ProfileId { get; set; }
        public int IdEnemy { get; set; }
        public int AttemptsCount { get; set; }
        public int Points { get; set; }
        public double Score { get; set; }
    }

    /// <summary>
    /// Everything the stand-in knows. Handlers run under <see cref="Sync"/>; a test that reads or changes the data
    /// while the server runs should lock it too.
    /// </summary>
    public sealed class ServerData
    {
        public const string DefaultApiKey = "stand-in-api-key-2017";
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public readonly object Sync = new object();

        /// <summary>The API keys an app token may decrypt to (Encoding.Unicode text).
        /// One key per build is usual (the game has a Play Store key and a SERVER_LOGIN key); add both to accept both.</summary>
        public List<string> ApiKeys { get; } = new List<string> { DefaultApiKey };
        /// <summary>product_type value that means the Play Store build (LOCAL_ACCOUNTS): update data in the
        /// insert/update/deleted shape and absolute image URLs. Any other value: SERVER_LOGIN shapes, relative image paths.</summary>
        public int PlaystoreProductType { get; set; } = 0;

        /// <summary>APK update check: the latest version code; status 1 only when the posted bundleVersion is below it,
        /// never when it is null (none given).</summary>
        public int? LatestVersionCode { get; set; }
        /// <summary>Relative url returned with status 1 (the client prefixes ServerURL).</summary>
        public string UpdateUrl { get; } = "apk/game-update.apk";

        public List<ProfileRecord> Profiles { get; } = new List<ProfileRecord>();
        public List<ClassroomRecord> Classrooms { get; } = new List<ClassroomRecord>();
        /// <summary>Classroom assignments, update assignments and contest packages, by id.</summary>
        public Dictionary<int, AssignmentRecord> Assignments { get; } = new Dictionary<int, AssignmentRecord>();
        /// <summary>Ids of the assignments that form the content update of endpoints 6/7.</summary>
        public List<int> UpdateAssignmentIds { get; } = new List<int>();
        public List<AdviceRecord> Advices { get; } = new List<AdviceRecord>();
        public List<ContestRecord> Contests { get; } = new List<ContestRecord>();
        /// <summary>Images served under img/NAME.</summary>
        public Dictionary<string, byte[]> Images { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public List<ProgressUpload> Uploads { get; } = new List<ProgressUpload>();
        public List<PackageResult> PackageResults { get; } = new List<PackageResult>();
        public List<EnemyResult> EnemyResults { get; } = new List<EnemyResult>();
        /// <summary>"METHOD path" of every request, in order.</summary>
        public List<string> RequestLog { get; } = new List<string>();

        private int _nextProfileId = 50000001;

        /// <summary>Date of the newest content in the update (what endpoint 6 answers as date_app).</summary>
        public DateTime ContentDate
        {
            get
            {
                var dates = UpdateAssignmentIds.Where(Assignments.ContainsKey).Select(x => Assignments[x].Modified).ToList();
                return dates.Count == 0 ? new DateTime(2017, 1, 1) : dates.Max();
            }
        }

        public ProfileRecord FindProfile(int id) { return Profiles.FirstOrDefault(p => p.Id == id && p.Deleted == 0); }
        public ProfileRecord FindProfileByCode(string code) { return Profiles.FirstOrDefault(p => p.Deleted == 0 && string.Equals(p.Code, code == null ? null : code.Trim(), StringComparison.OrdinalIgnoreCase)); }
        public ProfileRecord FindProfileByToken(string token) { return string.IsNullOrEmpty(token) ? null : Profiles.FirstOrDefault(p => p.Deleted == 0 && p.Token == token); }
        public ClassroomRecord FindClassroom(int id) { return Classrooms.FirstOrDefault(c => c.Id == id && c.Deleted == 0); }
        public ClassroomRecord FindClassroomByCode(string code) { return Classrooms.FirstOrDefault(c => c.Deleted == 0 && string.Equals(c.UniqueCode, code == null ? null : code.Trim(), StringComparison.OrdinalIgnoreCase)); }
        public ContestRecord FindContest(int id) { return Contests.FirstOrDefault(c => c.Id == id); }
        public AssignmentRecord FindAssignment(int id) { AssignmentRecord a; return Assignments.TryGetValue(id, out a) ? a : null; }
        public AdviceRecord FindAdvice(int id) { return Advices.FirstOrDefault(a => a.Id == id); }

        public ProfileRecord NewProfile()
        {
            while (Profiles.Any(p => p.Id == _nextProfileId)) _nextProfileId++;
            var id = _nextProfileId++;
            var p = new ProfileRecord { Id = id, Code = id.ToString("D8"), Token = "ptk-" + id + "-" + Guid.NewGuid().ToString("N").Substring(0, 12) };
            Profiles.Add(p);
            return p;
        }

        /// <summary>The stand-in's starting data.</summary>
        public static ServerData CreateDefault(string apiKey = null)
        {
            var d = new ServerData();
            if (!string.IsNullOrEmpty(apiKey)) { d.ApiKeys.Clear(); d.ApiKeys.Add(apiKey); }
            var now = DateTime.Now;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));

            // Images (one tiny PNG, served under several names).
            var png = TinyPng.Create(2, 2, 0x3A, 0x7B, 0xD5);
            foreach (var name in new[] { "cls1001_e1.png", "upd2001_e1.png", "upd2001_adv.png", "pkg3001_e1.png" })
                d.Images[name] = png;

            // Classroom assignments (ids >= 1000).
            var t0 = new DateTime(2018, 3, 1, 9, 0, 0);
            d.AddAssignment(Asg(1001, "Fracciones I", "Suma de fracciones", 5, 7, 71, null, 1, t0,
                Ex(100101, "¿Cuánto es 1/2 + 1/4?", "cls1001_e1.png", "3/4", "2/6", "1/8"),
                Ex(100102, "¿Cuánto es 1/3 + 1/3?", null, "2/3", "2/6", "1/9")));
            d.AddAssignment(Asg(1002, "Geometría I", "Perímetros", 5, 9, 91, null, 2, t0,
                Ex(100201, "Perímetro de un cuadrado de lado 3", null, "12", "9", "6")));
            d.AddAssignment(Asg(1003, "Números II", "Múltiplos", 6, 7, 72, null, 1, t0,
                Ex(100301, "¿Cuál es múltiplo de 7?", null, "21", "20", "22")));

            // Pending content update (ids >= 2000), newer than the shipped dbDataLastSyncDate 2017-01-01.
            var tu = new DateTime(2018, 6, 1, 8, 0, 0);
            d.Advices.Add(new AdviceRecord { Id = 2001, Title = "Consejo: fracciones", Description = "Busca un denominador común antes de sumar.", Graphic = "upd2001_adv.png", Created = tu, Modified = tu });
            d.AddAssignment(Asg(2001, "Fracciones II", "Resta de fracciones", 5, 7, 73, 2001, 2, tu,
                Ex(200101, "¿Cuánto es 3/4 - 1/4?", "upd2001_e1.png", "1/2", "3/4", "1/4"),
                Ex(200102, "¿Cuánto es 1 - 1/3?", null, "2/3", "1/3", "0")));
            d.AddAssignment(Asg(2002, "Estadística I", "Promedios", 7, 10, 101, null, 1, tu.AddDays(-10),
                Ex(200201, "Promedio de 2, 4 y 6", null, "4", "6", "12")));
            d.UpdateAssignmentIds.AddRange(new[] { 2001, 2002 });

            // Contest packages.
            d.AddAssignment(Asg(3001, "Paquete Numeromagia", "Concurso: números", 5, 7, 74, null, 1, t0,
                Ex(300101, "¿Cuánto es 7 x 8?", "pkg3001_e1.png", "56", "54", "64"),
                Ex(300102, "¿Cuánto es 81 / 9?", null, "9", "8", "7")));
            d.AddAssignment(Asg(3002, "Paquete Glifomancia", "Concurso: patrones", 5, 8, 81, null, 2, t0,
                Ex(300201, "Sigue la serie 2, 4, 8, ...", null, "16", "10", "12"),
                Ex(300202, "Sigue la serie 1, 3, 5, ...", null, "7", "6", "9")));

            // Classrooms.
            var cA = new ClassroomRecord { Id = 501, UniqueCode = "MAT5A", Name = "5to A - Matemática", IdGrade = 5, Section = "A", IdSchool = 77, SchoolName = "I.E. Los Andes", Created = t0, Modified = t0, Finalization = now.Date.AddDays(180) };
            cA.AssignmentIds.AddRange(new[] { 1001, 1002 });
            var cB = new ClassroomRecord { Id = 502, UniqueCode = "BLOQ6B", Name = "6to B - Matemática", IdGrade = 6, Section = "B", Block = 1, IdSchool = 77, SchoolName = "I.E. Los Andes", Created = t0, Modified = t0, Finalization = now.Date.AddDays(180) };
            cB.AssignmentIds.Add(1003);
            var cC = new ClassroomRecord { Id = 503, UniqueCode = "COLE1C", Name = "1ro C - Colegios", IdGrade = 7, Section = "C", WebClassroom = true, IdSchool = 78, SchoolName = "Colegio San Martín", Created = t0, Modified = t0, Finalization = now.Date.AddDays(180) };
            cC.AssignmentIds.Add(1003);
            d.Classrooms.AddRange(new[] { cA, cB, cC });

            // Profiles (ids are DNI-like; the code is the same digits as text).
            var tp = new DateTime(2019, 3, 1, 10, 0, 0);
            var ana = new ProfileRecord { Id = 40123456, Code = "40123456", Name = "Ana", LastName = "Quispe", Gender = "F", Grade = "5-6", Gold = 150, TotalTime = 3600, ContSessions = 5, IdClassroom = 501, Created = tp, Modified = tp.AddDays(2), Token = "ptk-ana-40123456" };
            ana.Assignments.Add(new AssignmentProgress { IdAssignment = 1001, Created = tp.AddDays(1), Completed = 100, ExerciseState = "[[100101,1,12],[100102,1,20]]" });
            ana.Assignments.Add(new AssignmentProgress { IdAssignment = 1002, Created = tp.AddDays(2), Completed = 0, ExerciseState = "[[100201,0,30]]" });
            ana.Enemies.Add(new EnemyProgress { IdEnemy = 1, CounterDefeats = 2, Created = tp.AddDays(1), Modified = tp.AddDays(2) });
            ana.Enemies.Add(new EnemyProgress { IdEnemy = 2, CounterDefeats = 1, Created = tp.AddDays(2), Modified = tp.AddDays(2) });
            var bruno = new ProfileRecord { Id = 40987654, Code = "40987654", Name = "Bruno", LastName = "Rojas", Gender = "M", Grade = "1-2", Gold = 80, TotalTime = 1200, ContSessions = 2, IdClassroom = null, Created = tp, Modified = tp, Token = "ptk-bruno-40987654" };
            bruno.Enemies.Add(new EnemyProgress { IdEnemy = 1, CounterDefeats = 1, Created = tp, Modified = tp });
            var carla = new ProfileRecord { Id = 41555777, Code = "41555777", Name = "Carla", LastName = "Mendoza", Gender = "F", Grade = "1-2", Gold = 20, IdClassroom = 503, Created = tp, Modified = tp, Token = "ptk-carla-41555777" };
            d.Profiles.AddRange(new[] { ana, bruno, carla });

            // Contests.
            var finished = new ContestRecord { Id = 10, Name = "Concurso de Otoño", IsPublic = 1, Started = now.Date.AddDays(-10).AddHours(9), Finished = now.Date.AddDays(-3).AddHours(18), Status = ContestStatus.ENDED };
            finished.SubjectList.AddRange(new[] { 7, 8 });
            finished.PackageIds.AddRange(new[] { 3001, 3002 });
            finished.EnrolledProfileIds.AddRange(new[] { ana.Id, bruno.Id });
            finished.FinalResults[ana.Id] = new FinalResult { Ranking = 2, Score = 87.5, CorrectExercises = 14, CorrectAssignments = 3, LastEnemyDefeated = 4 };
            finished.FinalResults[bruno.Id] = new FinalResult { Ranking = 5, Score = 61.25, CorrectExercises = 9, CorrectAssignments = 1, LastEnemyDefeated = 2 };
            var running = new ContestRecord { Id = 11, Name = "Concurso Matemágico de Primavera", IsPublic = 0, Started = now.AddHours(-1), Finished = now.AddDays(1), Status = ContestStatus.STARTED };
            running.SubjectList.AddRange(new[] { 7, 8 });
            running.PackageIds.AddRange(new[] { 3001, 3002 });
            running.EnrolledProfileIds.AddRange(new[] { ana.Id, bruno.Id });
            d.Contests.AddRange(new[] { finished, running });
            return d;
        }

        private void AddAssignment(AssignmentRecord a) { Assignments[a.Id] = a; }

        private static AssignmentRecord Asg(int id, string name, string description, int idGrade, int idSubject, int idTopic, int? idAdvice, int subId, DateTime date, params ExerciseRecord[] exercises)
        {
            var a = new AssignmentRecord { Id = id, Name = name, Description = description, IdGrade = idGrade, IdSubject = idSubject, IdTopic = idTopic, IdAdvice = idAdvice, SubId = subId, Created = date, Modified = date };
            a.Exercises.AddRange(exercises);
            return a;
        }

        /// <summary>An exercise whose first alternative is the correct one; alternative ids are exerciseId*10+k.</summary>
        private static ExerciseRecord Ex(int id, string enunciate, string graphic, params string[] alternatives)
        {
            var e = new ExerciseRecord { Id = id, Enunciate = enunciate, Graphic = graphic };
            for (int k = 0; k < alternatives.Length; k++)
                e.Alternatives.Add(new AlternativeRecord { Id = id * 10 + k + 1, Desc = alternatives[k], IsCorrect = k == 0 });
            return e;
        }
    }

    /// <summary>Builds a small valid PNG (8-bit RGB, one colour).</summary>
    public static class TinyPng
    {
        public static byte[] Create(int width, int height, byte r, byte g, byte b)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0); // filter: none
                for (int x = 0; x < width; x++) { raw.WriteByte(r); raw.WriteByte(g); raw.WriteByte(b); }
            }
            byte[] idat;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) { var bytes = raw.ToArray(); z.Write(bytes, 0, bytes.Length); }
                idat = ms.ToArray();
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 2; ihdr[10] = 0; ihdr[11] = 0; ihdr[12] = 0;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", idat);
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; WriteBE(len, 0, (uint)data.Length); s.Write(len, 0, 4);
            var typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            var crcInput = new byte[4 + data.Length];
            Buffer.BlockCopy(typeBytes, 0, crcInput, 0, 4);
            Buffer.BlockCopy(data, 0, crcInput, 4, data.Length);
            var crc = new byte[4]; WriteBE(crc, 0, Crc32(crcInput)); s.Write(crc, 0, 4);
        }

        private static void WriteBE(byte[] buf, int offset, uint v)
        {
            buf[offset] = (byte)(v >> 24); buf[offset + 1] = (byte)(v >> 16); buf[offset + 2] = (byte)(v >> 8); buf[offset + 3] = (byte)v;
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var bt in data)
            {
                crc ^= bt;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return ~crc;
        }
    }
}
