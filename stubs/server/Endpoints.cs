// Stand-in for the game's web service (not rebuilt): the endpoints that src/WebServicesURLs.cs and the sync classes
// call (1-3, 6-11, 13-26 below) and the static images, each answer computed from the request and the stand-in's data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class StandInServer
    {
        private static readonly HashSet<string> UploadTables = new HashSet<string>
        {
            "profile", "assignment_x_profile", "enemies_defeated_x_profile", "cards_unblocked_x_profile", "exercise_x_profile"
        };

        private Resp Route(Req r)
        {
            var s = r.Segments;
            string path = r.Path;

            // Static images: any path whose last two segments are img/NAME ("//img/x.png" included).
            if (s.Length >= 2 && s[s.Length - 2].Equals("img", StringComparison.OrdinalIgnoreCase))
            {
                byte[] png;
                return Data.Images.TryGetValue(s[s.Length - 1], out png) ? Resp.Bytes("image/png", png) : Resp.Json(404, new JsonObject { ["error"] = "not_found" });
            }

            switch (path)
            {
                case "service/generatePublicKey": return Post(r, GeneratePublicKey);
                case "DateTimeSync.php": return DateTimeSync(r);
                case "version/check_for_updates": return Post(r, CheckForUpdates);
                case "service/requestAssignmentsSyncDown": return Post(r, RequestAssignmentsSyncDown);
                case "service/updateData": return Post(r, UpdateData);
                case "service/send_profile_progress": return Post(r, SendProfileProgress);
                case "profile/createpm": return Post(r, CreateProfile);
                case "profile/getById": return Post(r, GetProfilesById);
                case "profile/associateDeviceById": return Post(r, AssociateDevice);
                case "ixmelio/classroom/getAssignmentsId": return Post(r, ClassroomAssignmentIds);
                case "ixmelio/profile/associateClassroom": return Post(r, AssociateClassroom);
                case "ixmelio/profile/getClassroom": return Post(r, GetClassroom);
                case "ixmelio/classroom/assignment": return Post(r, ClassroomAssignment);
                case "ixmelio/profile/download": return Post(r, DownloadProfile);
                case "app/contest": return Method(r, "GET", ContestList);
            }

            // app/contest/{id}[/status | /packages/ids | /packages/results | /enemies/results | /results], app/package/{id}
            if (s.Length >= 3 && s[0] == "app")
            {
                int? id = Int(s[2]);
                if (id.HasValue && s[1] == "package" && s.Length == 3) return Method(r, "GET", x => GetPackage(x, id.Value));
                if (id.HasValue && s[1] == "contest")
                {
                    string rest = string.Join("/", s.Skip(3));
                    switch (rest)
                    {
                        case "": return Method(r, "GET", x => ContestDetails(x, id.Value));
                        case "status": return Method(r, "GET", x => ContestStatusText(id.Value));
                        case "packages/ids": return Method(r, "GET", x => ContestPackages(x, id.Value));
                        case "packages/results": return Method(r, "PUT", x => SendPackageResults(x, id.Value));
                        case "enemies/results": return Method(r, "PUT", x => SendEnemyResults(x, id.Value));
                        case "results": return Method(r, "GET", x => ContestProgress(x, id.Value));
                    }
                }
            }
            return Resp.Json(404, new JsonObject { ["error"] = "not_found", ["path"] = path });
        }

        private static Resp Post(Req r, Func<Req, Resp> handler) { return Method(r, "POST", handler); }

        private static Resp Method(Req r, string method, Func<Req, Resp> handler)
        {
            if (r.Method != method) return Resp.Json(405, new JsonObject { ["error"] = "method_not_allowed", ["expected"] = method });
            return handler(r);
        }

        // ---------------- 1, 2, 3 ----------------

        private Resp GeneratePublicKey(Req r)
        {
            return Resp.Json(200, new JsonObject { ["publicKey"] = _publicKeyXml });
        }

        private Resp DateTimeSync(Req r)
        {
            return Resp.Json(200, new JsonObject { ["serverTime"] = D(DateTime.Now) });
        }

        private Resp CheckForUpdates(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? bundle = Int(r.Get("bundleVersion"));
            if (!bundle.HasValue) return Invalid("bundleVersion", "required");
            bool update = Data.LatestVersionCode.HasValue && bundle.Value < Data.LatestVersionCode.Value;
            if (!update) return Resp.Json(200, new JsonObject { ["status"] = 0 });
            string url = Data.UpdateUrl ?? string.Empty;
            if (r.Get("url_relative") != "1" && !url.Contains("://")) url = Url + url.TrimStart('/');
            return Resp.Json(200, new JsonObject { ["status"] = 1, ["url"] = url });
        }

        // ---------------- 6, 7: content update ----------------

        private Resp RequestAssignmentsSyncDown(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            DateTime dateApp;
            if (!TryDate(r.Get("date_app"), out dateApp)) return Invalid("date_app", "date_format");
            var ids = Data.UpdateAssignmentIds.Select(Data.FindAssignment).Where(a => a != null && a.Modified > dateApp).Select(a => a.Id).ToList();
            var arr = new JsonArray();
            foreach (var id in ids) arr.Add(id);
            return Resp.Json(200, new JsonObject
            {
                ["date_app"] = D(ids.Count > 0 ? Data.ContentDate : (Data.ContentDate > dateApp ? Data.ContentDate : dateApp)),
                ["assignments"] = arr,
                ["current_db"] = ids.Count == 0
            });
        }

        private Resp UpdateData(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? id = Int(r.Get("id_assignment"));
            if (!id.HasValue) return Invalid("id_assignment", "required");
            var a = Data.UpdateAssignmentIds.Contains(id.Value) ? Data.FindAssignment(id.Value) : null;
            if (a == null) return Invalid("id_assignment", "exists");
            DateTime dateApp;
            if (!TryDate(r.Get("date_app"), out dateApp)) dateApp = DateTime.MinValue;

            bool playstore = IsPlaystore(r);
            if (!playstore) return Resp.Json(200, new JsonObject { ["data"] = new JsonArray(AssignmentJson(a, false)) });

            // LOCAL_ACCOUNTS: rows created after the client's date go to "insert", older ones to "update".
            var section = EmptySection();
            var exImgs = (JsonArray)section["url_images"]["exercise"];
            var altImgs = (JsonArray)section["url_images"]["alternative"];
            var advImgs = (JsonArray)section["url_images"]["advice"];
            ((JsonArray)section["table_assignment"]["rows"]).Add(AssignmentRow(a));
            foreach (var e in a.Exercises)
            {
                ((JsonArray)section["table_exercise"]["rows"]).Add(ExerciseRow(a, e, true));
                if (e.Graphic != null) exImgs.Add(new JsonArray(ImageRef(e.Graphic, true)));
                foreach (var alt in e.Alternatives)
                {
                    ((JsonArray)section["table_alternative"]["rows"]).Add(AlternativeJson(a, e, alt, true));
                    if (alt.Graphic != null) altImgs.Add(new JsonArray(ImageRef(alt.Graphic, true)));
                }
            }
            var adv = a.IdAdvice.HasValue ? Data.FindAdvice(a.IdAdvice.Value) : null;
            if (adv != null)
            {
                ((JsonArray)section["table_advice"]["rows"]).Add(new JsonObject
                {
                    ["id"] = adv.Id, ["title"] = adv.Title, ["description"] = adv.Description,
                    ["created"] = D(adv.Created), ["modified"] = D(adv.Modified), ["deleted"] = adv.Deleted,
                    ["graphic"] = adv.Graphic
                });
                if (adv.Graphic != null) advImgs.Add(new JsonArray(ImageRef(adv.Graphic, true)));
            }
            bool isNew = a.Created > dateApp;
            return Resp.Json(200, new JsonObject
            {
                ["insert"] = isNew ? section : EmptySection(),
                ["update"] = isNew ? EmptySection() : section,
                ["deleted"] = EmptySection()
            });
        }

        private static JsonObject EmptySection()
        {
            return new JsonObject
            {
                ["url_images"] = new JsonObject { ["exercise"] = new JsonArray(), ["alternative"] = new JsonArray(), ["advice"] = new JsonArray() },
                ["table_assignment"] = new JsonObject { ["rows"] = new JsonArray() },
                ["table_exercise"] = new JsonObject { ["rows"] = new JsonArray() },
                ["table_advice"] = new JsonObject { ["rows"] = new JsonArray() },
                ["table_alternative"] = new JsonObject { ["rows"] = new JsonArray() }
            };
        }

        private bool IsPlaystore(Req r)
        {
            int? pt = Int(r.Get("product_type"));
            return pt.HasValue && pt.Value == Data.PlaystoreProductType;
        }

        // ---------------- 8: progress upload ----------------

        private Resp SendProfileProgress(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? pid = Int(r.Get("global_idProfile"));
            if (!pid.HasValue) return Invalid("global_idProfile", "required");
            var p = Data.FindProfile(pid.Value);
            if (p == null) return AppError("NO SE ENCONTRO EL PERFIL " + r.Get("global_idProfile"));
            string table = r.Get("tableName");
            if (string.IsNullOrEmpty(table)) return Invalid("tableName", "required");
            if (!UploadTables.Contains(table)) return Invalid("tableName", "in");
            string dataText = r.Get("data");
            JsonArray rows;
            try { rows = JsonNode.Parse(dataText ?? string.Empty) as JsonArray; }
            catch { rows = null; }
            if (rows == null) return AppError("Error en transación. data no es un arreglo JSON");
            int? size = Int(r.Get("dataSize"));
            if (size.HasValue && size.Value != rows.Count) return AppError("Error en transación. dataSize=" + size.Value + " pero data tiene " + rows.Count + " elementos");

            var now = DateTime.Now;
            foreach (var node in rows)
            {
                var o = node as JsonObject;
                if (o == null) return AppError("Error en transación. elemento no es un objeto");
                switch (table)
                {
                    case "profile":
                        {
                            int? id = JInt(o["id"]);
                            if (id.HasValue && id.Value != p.Id) return AppError("Error en transación. id " + id.Value + " no corresponde a global_idProfile " + p.Id);
                            DateTime m;
                            bool hasModified = TryDate(JStr(o["modified"]), out m);
                            // A profile older than the server's copy does not replace it (the client raises its date first).
                            if (hasModified && m < p.Modified) return AppError("Error en transación. el perfil enviado (" + D(m) + ") es anterior al del servidor (" + D(p.Modified) + ")");
                            int? v;
                            if ((v = JInt(o["gold"])).HasValue) p.Gold = v.Value;
                            if ((v = JInt(o["total_time"])).HasValue) p.TotalTime = v.Value;
                            if ((v = JInt(o["cont_sessions"])).HasValue) p.ContSessions = v.Value;
                            if ((v = JInt(o["deck_unblocked"])).HasValue) p.DeckUnblocked = v.Value;
                            if (o.ContainsKey("cards_unblocked")) p.CardsUnblocked = JStr(o["cards_unblocked"]) ?? string.Empty;
                            p.Modified = hasModified ? m : now;
                            break;
                        }
                    case "assignment_x_profile":
                        {
                            int? ida = JInt(o["id_assignment"]);
                            if (!ida.HasValue) return AppError("Error en transación. id_assignment requerido");
                            DateTime created;
                            if (!TryDate(JStr(o["created"]), out created)) created = now;
                            var row = p.Assignments.FirstOrDefault(x => x.IdAssignment == ida.Value && x.Created == created);
                            if (row == null) { row = new AssignmentProgress { IdAssignment = ida.Value, Created = created }; p.Assignments.Add(row); }
                            row.Completed = JInt(o["completed"]) ?? 0;
                            row.ExerciseState = JStr(o["exercise_state"]) ?? string.Empty;
                            break;
                        }
                    case "enemies_defeated_x_profile":
                        {
                            int? ide = JInt(o["id_enemy"]);
                            if (!ide.HasValue) return AppError("Error en transación. id_enemy requerido");
                            var row = p.Enemies.FirstOrDefault(x => x.IdEnemy == ide.Value);
                            DateTime created, modified;
                            if (row == null) { row = new EnemyProgress { IdEnemy = ide.Value, Created = TryDate(JStr(o["created"]), out created) ? created : now }; p.Enemies.Add(row); }
                            row.CounterDefeats = JInt(o["counter_defeats"]) ?? row.CounterDefeats;
                            row.Modified = TryDate(JStr(o["modified"]), out modified) ? modified : now;
                            break;
                        }
                    default:
                        break; // cards/exercises (2016 tables): only recorded in Uploads
                }
            }
            Data.Uploads.Add(new ProgressUpload { ProfileId = p.Id, TableName = table });
            return Resp.Json(200, new JsonObject { ["Result"] = "OK", ["Message"] = "Datos guardados", ["tableName"] = table, ["rows"] = rows.Count });
        }

        // ---------------- 9, 10, 11: profiles ----------------

        private Resp CreateProfile(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            var now = DateTime.Now;
            var p = Data.NewProfile();
            p.Name = r.Get("name") ?? string.Empty;
            p.LastName = r.Get("last_name") ?? string.Empty;
            p.Gender = r.Get("gender") ?? string.Empty;
            p.Grade = r.Get("grade") ?? string.Empty;
            p.Gold = Int(r.Get("gold")) ?? 0;
            int? cls = Int(r.Get("id_classroom"));
            p.IdClassroom = cls.HasValue && Data.FindClassroom(cls.Value) != null ? cls : null;
            p.CardsUnblocked = r.Get("cards_unblocked") ?? string.Empty;
            p.DeckUnblocked = Int(r.Get("deck_unblocked")) ?? 0;
            p.Created = now;
            // Not modified on the server yet: the client's first upload sets it.
            p.Modified = DateTime.MinValue;
            return Resp.Json(200, new JsonObject { ["Result"] = "OK", ["Record"] = new JsonObject { ["id"] = p.Id, ["code"] = p.Code } });
        }

        private Resp GetProfilesById(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            string ids = r.Get("ids");
            if (string.IsNullOrWhiteSpace(ids)) return Invalid("ids", "required");
            var arr = new JsonArray();
            foreach (var part in ids.Split(','))
            {
                int? id = Int(part);
                var p = id.HasValue ? Data.FindProfile(id.Value) : null;
                if (p != null) arr.Add(ProfileJson(p)); // unknown ids are left out
            }
            return Resp.Json(200, arr);
        }

        private Resp AssociateDevice(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? id = Int(r.Get("ids"));
            if (!id.HasValue) return Invalid("ids", "required");
            var p = Data.FindProfile(id.Value);
            if (p == null) return AppError("NO SE ENCONTRO EL PERFIL " + id.Value);
            string device = (r.Get("imei") ?? "") + "|" + (r.Get("serial") ?? "") + "|" + (r.Get("mac") ?? "");
            if (!p.Devices.Contains(device)) p.Devices.Add(device);
            return Resp.Json(200, new JsonObject { ["Result"] = "OK", ["Message"] = "Dispositivo asociado al perfil " + p.Id });
        }

        // ---------------- 13-17: classrooms ----------------

        private Resp ClassroomAssignmentIds(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? cid = Int(r.Get("id_classroom"));
            if (!cid.HasValue) return Invalid("id_classroom", "required");
            var c = Data.FindClassroom(cid.Value);
            if (c == null) return Invalid("id_classroom", "exists");
            if (c.Block != 0) return AppError("CLASSROOM BLOCKED");
            var arr = new JsonArray();
            foreach (var a in c.AssignmentIds.Select(Data.FindAssignment).Where(a => a != null && a.Deleted == 0))
                arr.Add(new JsonObject { ["id"] = a.Id, ["name"] = a.Name, ["id_subject"] = a.IdSubject });
            return Resp.Json(200, new JsonObject { ["data"] = arr });
        }

        private Resp AssociateClassroom(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? pid = Int(r.Get("id_profile"));
            if (!pid.HasValue) return Invalid("id_profile", "required");
            string code = r.Get("code_classroom");
            if (string.IsNullOrWhiteSpace(code)) return Invalid("code_classroom", "required");
            var p = Data.FindProfile(pid.Value);
            if (p == null) return AppError("NO SE ENCONTRO EL PERFIL " + pid.Value);
            var c = Data.FindClassroomByCode(code);
            if (c == null) return Invalid("code_classroom", "exists");
            if (c.Block != 0) return AppError("CLASSROOM BLOCKED");
            if (c.Closed != 0) return Invalid("code_classroom", "closed");
            p.IdClassroom = c.Id;
            return Resp.Json(200, new JsonObject { ["data"] = new JsonObject { ["classroom"] = ClassroomJson(c) } });
        }

        private Resp GetClassroom(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? pid = Int(r.Get("id_profile"));
            int? cid = Int(r.Get("id_classroom"));
            if (!pid.HasValue) return Invalid("id_profile", "required");
            if (!cid.HasValue) return Invalid("id_classroom", "required");
            var p = Data.FindProfile(pid.Value);
            if (p == null) return AppError("NO SE ENCONTRO EL PERFIL " + pid.Value);
            var c = Data.FindClassroom(cid.Value);
            if (c == null) return Invalid("id_classroom", "exists");
            if (p.IdClassroom != c.Id) return AppError("SALON NO ENCONTRADO para el perfil " + p.Id);
            return Resp.Json(200, new JsonObject { ["data"] = ClassroomJson(c) });
        }

        private Resp ClassroomAssignment(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            int? cid = Int(r.Get("id_classroom"));
            int? aid = Int(r.Get("id_assignment"));
            if (!cid.HasValue) return Invalid("id_classroom", "required");
            if (!aid.HasValue) return Invalid("id_assignment", "required");
            var c = Data.FindClassroom(cid.Value);
            if (c == null) return Invalid("id_classroom", "exists");
            if (c.Block != 0) return AppError("CLASSROOM BLOCKED");
            var a = c.AssignmentIds.Contains(aid.Value) ? Data.FindAssignment(aid.Value) : null;
            if (a == null) return Invalid("id_assignment", "exists");
            return Resp.Json(200, new JsonObject { ["data"] = new JsonArray(AssignmentJson(a, IsPlaystore(r))) });
        }

        private Resp DownloadProfile(Req r)
        {
            if (!AppTokenValid(r)) return InvalidToken();
            string ccode = r.Get("code_classroom");
            string pcode = r.Get("code_profile");
            if (string.IsNullOrWhiteSpace(ccode)) return Invalid("code_classroom", "required");
            if (string.IsNullOrWhiteSpace(pcode)) return Invalid("code_profile", "required");
            var c = Data.FindClassroomByCode(ccode);
            if (c == null) return Invalid("code_classroom", "exists");
            if (c.WebClassroom) return Invalid("code_classroom", "web_classroom");
            if (c.Block != 0) return AppError("CLASSROOM BLOCKED");
            var p = Data.FindProfileByCode(pcode);
            if (p == null || p.IdClassroom != c.Id) return AppError("NO SE ENCONTRO EL PERFIL " + pcode.Trim() + " en el salon " + c.UniqueCode);
            return Resp.Json(200, new JsonObject { ["profile"] = ProfileJson(p) });
        }

        // ---------------- 18-26: contests ----------------

        private Resp ContestStatusText(int id)
        {
            var c = Data.FindContest(id);
            if (c == null) return Resp.Text(404, "0");
            return Resp.Text(200, c.Status.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private Resp ContestList(Req r)
        {
            var p = BearerProfile(r);
            if (p == null) return TokenNotProvided();
            string type = r.Get("type");
            var mine = Data.Contests.Where(c => c.EnrolledProfileIds.Contains(p.Id)).ToList();
            var arr = new JsonArray();
            if (type == "enrolled")
                foreach (var c in mine.Where(c => c.Status != ContestStatus.ENDED)) arr.Add(ContestJson(c));
            else if (type == "finished")
                foreach (var c in mine.Where(c => c.Status == ContestStatus.ENDED)) arr.Add(ContestXProfileJson(c, p));
            else
                return Invalid("type", "in");
            return Resp.Json(200, new JsonObject { ["result"] = arr });
        }

        /// <summary>Checks Bearer and enrolment; on success sets contest/profile and returns null.</summary>
        private Resp ContestAccess(Req r, int id, out ContestRecord contest, out ProfileRecord profile)
        {
            contest = null;
            profile = BearerProfile(r);
            if (profile == null) return TokenNotProvided();
            contest = Data.FindContest(id);
            if (contest == null) return Resp.Json(404, new JsonObject { ["error"] = "contest_not_found" });
            if (!contest.EnrolledProfileIds.Contains(profile.Id)) return Resp.Json(403, new JsonObject { ["error"] = "not_enrolled" });
            return null;
        }

        private Resp ContestDetails(Req r, int id)
        {
            ContestRecord c; ProfileRecord p;
            var err = ContestAccess(r, id, out c, out p);
            if (err != null) return err;
            return Resp.Json(200, new JsonObject { ["result"] = ContestXProfileJson(c, p) });
        }

        private Resp ContestPackages(Req r, int id)
        {
            ContestRecord c; ProfileRecord p;
            var err = ContestAccess(r, id, out c, out p);
            if (err != null) return err;
            if (c.Status == ContestStatus.NOT_STARTED) return Resp.Json(403, new JsonObject { ["error"] = "contest_not_started" });
            var arr = new JsonArray();
            foreach (var pk in c.PackageIds) arr.Add(pk);
            return Resp.Json(200, new JsonObject { ["result"] = arr });
        }

        private Resp GetPackage(Req r, int id)
        {
            var p = BearerProfile(r);
            if (p == null) return TokenNotProvided();
            var a = Data.FindAssignment(id);
            if (a == null || !Data.Contests.Any(c => c.PackageIds.Contains(id))) return Resp.Json(404, new JsonObject { ["error"] = "package_not_found" });
            if (!Data.Contests.Any(c => c.PackageIds.Contains(id) && c.EnrolledProfileIds.Contains(p.Id))) return Resp.Json(403, new JsonObject { ["error"] = "not_enrolled" });
            return Resp.Json(200, new JsonObject { ["result"] = AssignmentJson(a, false) });
        }

        private Resp SendPackageResults(Req r, int id)
        {
            ContestRecord c; ProfileRecord p;
            var err = ContestAccess(r, id, out c, out p);
            if (err != null) return err;
            if (c.Status != ContestStatus.STARTED) return Resp.Json(403, new JsonObject { ["error"] = "contest_not_running", ["contest_status"] = c.Status });
            int? pkg = Int(r.Get("id_package"));
            if (!pkg.HasValue) return Invalid("id_package", "required");
            if (!c.PackageIds.Contains(pkg.Value) || Data.FindAssignment(pkg.Value) == null) return Invalid("id_package", "exists");
            string statusText = r.Get("exercise_status");
            List<int[]> entries = ParseExerciseStatus(statusText);
            if (entries == null) return Invalid("exercise_status", "json");

            var a = Data.FindAssignment(pkg.Value);
            var exIds = new HashSet<int>(a.Exercises.Select(e => e.Id));
            var correctIds = new HashSet<int>(entries.Where(e => e.Length >= 2 && e[1] == 1 && exIds.Contains(e[0])).Select(e => e[0]));
            var result = new PackageResult
            {
                ContestId = c.Id, ProfileId = p.Id, PackageId = pkg.Value, Entries = entries,
                Points = 10 * correctIds.Count,
                Score = 5.0 * correctIds.Count,
                Bonus = exIds.Count > 0 && correctIds.Count == exIds.Count ? 10.0 : 0.0
            };
            Data.PackageResults.RemoveAll(x => x.ContestId == c.Id && x.ProfileId == p.Id && x.PackageId == pkg.Value);
            Data.PackageResults.Add(result);
            return Resp.Json(200, new JsonObject { ["result"] = ResultJson(c, p, result.Points, result.Score, result.Bonus) });
        }

        private Resp SendEnemyResults(Req r, int id)
        {
            ContestRecord c; ProfileRecord p;
            var err = ContestAccess(r, id, out c, out p);
            if (err != null) return err;
            if (c.Status != ContestStatus.STARTED) return Resp.Json(403, new JsonObject { ["error"] = "contest_not_running", ["contest_status"] = c.Status });
            int idEnemy = Int(r.Get("id_enemy")) ?? 1; // the client leaves id_enemy out when it is 1
            int? attempts = Int(r.Get("attempts_count"));
            int? points = Int(r.Get("points"));
            if (!attempts.HasValue) return Invalid("attempts_count", "required");
            if (!points.HasValue) return Invalid("points", "required");
            var result = new EnemyResult
            {
                ContestId = c.Id, ProfileId = p.Id, IdEnemy = idEnemy, AttemptsCount = attempts.Value, Points = points.Value,
                Score = Math.Round(points.Value / 10.0, 2)
            };
            Data.EnemyResults.RemoveAll(x => x.ContestId == c.Id && x.ProfileId == p.Id && x.IdEnemy == idEnemy);
            Data.EnemyResults.Add(result);
            return Resp.Json(200, new JsonObject { ["result"] = ResultJson(c, p, result.Points, result.Score, 0.0) });
        }

        private Resp ContestProgress(Req r, int id)
        {
            ContestRecord c; ProfileRecord p;
            var err = ContestAccess(r, id, out c, out p);
            if (err != null) return err;
            var packages = new JsonArray();
            foreach (var pr in Data.PackageResults.Where(x => x.ContestId == c.Id && x.ProfileId == p.Id).OrderBy(x => x.PackageId))
            {
                var es = new JsonArray();
                foreach (var e in pr.Entries) { var row = new JsonArray(); foreach (var v in e) row.Add(v); es.Add(row); }
                packages.Add(new JsonObject { ["id_package"] = pr.PackageId, ["exercise_status"] = es });
            }
            var t = Totals(c, p);
            return Resp.Json(200, new JsonObject
            {
                ["result"] = new JsonObject
                {
                    ["packages"] = packages,
                    ["total_score"] = t.Score,
                    ["total_points"] = t.Points,
                    ["last_enemy_defeated"] = t.LastEnemy
                }
            });
        }

        private static List<int[]> ParseExerciseStatus(string text)
        {
            try
            {
                var arr = JsonNode.Parse(text ?? string.Empty) as JsonArray;
                if (arr == null) return null;
                var list = new List<int[]>();
                foreach (var item in arr)
                {
                    var inner = item as JsonArray;
                    if (inner == null || inner.Count < 2) return null;
                    var vals = new int[inner.Count];
                    for (int i = 0; i < inner.Count; i++) { int? v = JInt(inner[i]); if (!v.HasValue) return null; vals[i] = v.Value; }
                    list.Add(vals);
                }
                return list;
            }
            catch { return null; }
        }

        private struct ContestTotals { public int Points; public double Score; public int LastEnemy; public int CorrectExercises; public int CorrectPackages; }

        /// <summary>Totals from the stored results: package points/score/bonus plus enemy points/score.</summary>
        private ContestTotals Totals(ContestRecord c, ProfileRecord p)
        {
            var pk = Data.PackageResults.Where(x => x.ContestId == c.Id && x.ProfileId == p.Id).ToList();
            var en = Data.EnemyResults.Where(x => x.ContestId == c.Id && x.ProfileId == p.Id).ToList();
            return new ContestTotals
            {
                Points = pk.Sum(x => x.Points) + en.Sum(x => x.Points),
                Score = Math.Round(pk.Sum(x => x.Score + x.Bonus) + en.Sum(x => x.Score), 2),
                LastEnemy = Math.Max(1, en.Count == 0 ? 1 : en.Max(x => x.IdEnemy)),
                CorrectExercises = pk.Sum(x => x.Points / 10),
                CorrectPackages = pk.Count(x => x.Bonus > 0)
            };
        }

        private JsonObject ResultJson(ContestRecord c, ProfileRecord p, int partialPoints, double partialScore, double partialBonus)
        {
            var t = Totals(c, p);
            return new JsonObject
            {
                ["partial_points"] = partialPoints,
                ["partial_score"] = partialScore,
                ["partial_bonus"] = partialBonus,
                ["total_points"] = t.Points,
                ["total_score"] = t.Score,
                ["contest_status"] = c.Status
            };
        }

        // ---------------- JSON shapes (as the sync classes read them) ----------------

        /// <summary>Image reference: absolute URL for the Play Store build, else a path the client prefixes with ServerURL.</summary>
        private string ImageRef(string name, bool absolute)
        {
            return absolute ? Url + "img/" + name : "img/" + name;
        }

        private JsonObject ProfileJson(ProfileRecord p)
        {
            var asg = new JsonArray();
            foreach (var a in p.Assignments)
                asg.Add(new JsonObject { ["created"] = D(a.Created), ["id_profile"] = p.Id, ["id_assignment"] = a.IdAssignment, ["completed"] = a.Completed, ["exercise_state"] = a.ExerciseState ?? string.Empty });
            var en = new JsonArray();
            foreach (var e in p.Enemies)
                en.Add(new JsonObject { ["id_profile"] = p.Id, ["id_enemy"] = e.IdEnemy, ["counter_defeats"] = e.CounterDefeats, ["created"] = D(e.Created), ["modified"] = D(e.Modified) });
            return new JsonObject
            {
                ["id"] = p.Id,
                ["deleted"] = p.Deleted,
                ["created"] = D(p.Created),
                ["modified"] = D(p.Modified),
                ["name"] = p.Name ?? string.Empty,
                ["last_name"] = p.LastName ?? string.Empty,
                ["code"] = p.Code,
                ["gender"] = p.Gender ?? string.Empty,
                ["grade"] = p.Grade ?? string.Empty,
                ["gold"] = p.Gold,
                ["total_time"] = p.TotalTime,
                ["cont_sessions"] = p.ContSessions,
                ["id_classroom"] = p.IdClassroom.HasValue ? JsonValue.Create(p.IdClassroom.Value) : null,
                ["cards_unblocked"] = p.CardsUnblocked ?? string.Empty,
                ["deck_unblocked"] = p.DeckUnblocked,
                ["assignment_x_profile"] = asg,
                ["enemies_defeated_x_profile"] = en,
                ["token"] = p.Token
            };
        }

        private static JsonObject ClassroomJson(ClassroomRecord c)
        {
            return new JsonObject
            {
                ["id_classroom"] = c.Id,
                ["created"] = D(c.Created),
                ["modified"] = D(c.Modified),
                ["finalization"] = D(c.Finalization),
                ["deleted"] = c.Deleted,
                ["id_grade"] = c.IdGrade,
                ["section"] = c.Section,
                ["closed"] = c.Closed,
                ["unique_code"] = c.UniqueCode,
                ["block"] = c.Block,
                ["classroom_name"] = c.Name,
                ["id_school"] = c.IdSchool,
                ["school"] = new JsonObject { ["id"] = c.IdSchool, ["name"] = c.SchoolName }
            };
        }

        private static JsonObject AssignmentRow(AssignmentRecord a)
        {
            return new JsonObject
            {
                ["id"] = a.Id,
                ["id_grade"] = a.IdGrade,
                ["id_topic"] = a.IdTopic,
                ["name"] = a.Name,
                ["description"] = a.Description,
                ["id_subject"] = a.IdSubject,
                ["id_advice"] = a.IdAdvice.HasValue ? JsonValue.Create(a.IdAdvice.Value) : null,
                ["id_gui"] = a.IdGui,
                ["created"] = D(a.Created),
                ["modified"] = D(a.Modified),
                ["deleted"] = a.Deleted,
                ["sub_id"] = a.SubId
            };
        }

        private JsonObject AssignmentJson(AssignmentRecord a, bool absoluteImages)
        {
            var o = AssignmentRow(a);
            var ex = new JsonArray();
            foreach (var e in a.Exercises)
            {
                var eo = ExerciseRow(a, e, absoluteImages);
                var alts = new JsonArray();
                foreach (var alt in e.Alternatives) alts.Add(AlternativeJson(a, e, alt, absoluteImages));
                eo["alternatives"] = alts;
                ex.Add(eo);
            }
            o["exercises"] = ex;
            return o;
        }

        private JsonObject ExerciseRow(AssignmentRecord a, ExerciseRecord e, bool absoluteImages)
        {
            return new JsonObject
            {
                ["id"] = e.Id,
                ["deleted"] = 0,
                ["created"] = D(a.Created),
                ["modified"] = D(a.Modified),
                ["enunciate"] = e.Enunciate,
                ["graphic_enunciate"] = e.Graphic == null ? null : ImageRef(e.Graphic, absoluteImages),
                ["id_assignment"] = a.Id,
                ["enunciate_type"] = e.Graphic == null ? 0 : 1,
                ["correct_alternative"] = e.CorrectAlternative
            };
        }

        private JsonObject AlternativeJson(AssignmentRecord a, ExerciseRecord e, AlternativeRecord alt, bool absoluteImages)
        {
            return new JsonObject
            {
                ["id"] = alt.Id,
                ["created"] = D(a.Created),
                ["modified"] = D(a.Modified),
                ["deleted"] = 0,
                ["desc"] = alt.Desc,
                ["graphic_alternative"] = alt.Graphic == null ? null : ImageRef(alt.Graphic, absoluteImages),
                ["enunciate_type"] = alt.Graphic == null ? 0 : 1,
                ["id_exercise"] = e.Id,
                ["is_correct"] = alt.IsCorrect ? 1 : 0
            };
        }

        private JsonObject ContestJson(ContestRecord c)
        {
            var subjects = new JsonArray();
            foreach (var s in c.SubjectList) subjects.Add(s);
            return new JsonObject
            {
                ["id"] = c.Id,
                ["name"] = c.Name,
                ["is_public"] = c.IsPublic,
                ["started"] = D(c.Started),
                ["finished"] = c.Finished.HasValue ? D(c.Finished.Value) : null,
                ["status"] = c.Status,
                ["inscriptions_count"] = c.EnrolledProfileIds.Count,
                ["subject_list"] = subjects
            };
        }

        private JsonObject ContestXProfileJson(ContestRecord c, ProfileRecord p)
        {
            var o = ContestJson(c);
            FinalResult fr;
            if (c.FinalResults.TryGetValue(p.Id, out fr))
            {
                o["ranking"] = fr.Ranking;
                o["score"] = fr.Score;
                o["last_enemy_defeated"] = fr.LastEnemyDefeated;
                o["correct_exercises"] = fr.CorrectExercises;
                o["correct_assignments"] = fr.CorrectAssignments;
                return o;
            }
            var t = Totals(c, p);
            // Ranking among the enrolled profiles by total score (1 = best).
            int better = c.EnrolledProfileIds.Where(x => x != p.Id).Select(Data.FindProfile).Where(x => x != null).Count(x => Totals(c, x).Score > t.Score);
            o["ranking"] = 1 + better;
            o["score"] = t.Score;
            o["last_enemy_defeated"] = t.LastEnemy;
            o["correct_exercises"] = t.CorrectExercises;
            o["correct_assignments"] = t.CorrectPackages;
            return o;
        }
    }
}
