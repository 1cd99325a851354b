// Stand-in for the app's back end: the nutrition area (meal types, eating plans, the user's plan, recipes, likes, the older library).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Area = StubServer.ServerData.NutritionArea;

namespace StubServer.Endpoints
{
    public static class Nutrition
    {
        public sealed class StartPlanRequest
        {
            public int EatingPlanId { get; set; }
        }

        /// <summary>The app's BiModel: two values as one body.</summary>
        public sealed class Pair<T1, T2>
        {
            public T1 Item1 { get; set; }
            public T2 Item2 { get; set; }
        }

        public sealed class LikeRequest
        {
            public int RecipeId { get; set; }
            public bool MarkedAsLiked { get; set; }
        }

        public sealed class FavoriteRequest
        {
            public int NutritionId { get; set; }
            public bool MarkedAsFavorite { get; set; }
        }

        public static void MapNutrition(this WebApplication app, ServerData data)
        {
            var nutrition = data.Nutrition;
            var api = app.MapGroup("/svc/api").RequireUser();

            api.MapGet("/EatingPlan/GetMealTypes", () => Results.Json(nutrition.MealTypes));

            api.MapGet("/EatingPlan/GetSummaries", () => Results.Json(nutrition.EatingPlans.Select(p => new { p.Id, p.Name, p.Description, NumberOfWeeks = p.Weeks })));

            api.MapPost("/UserEatingPlan/Start", (StartPlanRequest request, HttpContext context) =>
            {
                var user = context.AppUser();
                var plan = nutrition.EatingPlans.FirstOrDefault(p => p.Id == request.EatingPlanId);
                if (user.RoleType != "Subscriber")
                    return Results.Text("Eating plans are for subscribers.", statusCode: StatusCodes.Status403Forbidden);
                if (plan == null)
                    return Results.NotFound();
                return Results.Json(PlanJson(context, nutrition, nutrition.StartPlan(user.Id, plan)));
            });

            api.MapGet("/UserEatingPlan/GetCurrent", (HttpContext context) =>
            {
                var plan = nutrition.CurrentPlan(context.AppUser().Id);
                return plan == null ? Results.NoContent() : Results.Json(PlanJson(context, nutrition, plan));
            });

            api.MapGet("/UserEatingPlan/GetDailyDetails", (int weekNumber, int dayNumber, HttpContext context) =>
            {
                var (plan, day) = PlanDay(nutrition, context.AppUser(), weekNumber, dayNumber);
                if (plan == null)
                    return Results.NotFound();
                return Results.Json(new { plan.Id, plan.EatingPlanId, EatingPlanName = PlanName(nutrition, plan), Day = DayJson(context, nutrition, plan, day) });
            });

            api.MapGet("/UserEatingPlan/GetDailyDetailsPdf", (int weekNumber, int dayNumber, HttpContext context) =>
            {
                var (plan, day) = PlanDay(nutrition, context.AppUser(), weekNumber, dayNumber);
                if (plan == null)
                    return Results.NotFound();
                var lines = new List<string> { $"Week {weekNumber + 1}, day {dayNumber}: {plan.StartDate.AddDays(day):MMMM d, yyyy}" };
                foreach (var slot in plan.Slots.Where(s => s.Day == day))
                {
                    var recipe = nutrition.FindRecipe(slot.RecipeId);
                    lines.Add($"{nutrition.MealTypes.First(m => m.Id == slot.MealTypeId).Name}: {recipe.Name} ({recipe.Calories:0} kcal)");
                }
                return Results.Bytes(Pdf(PlanName(nutrition, plan), lines), "application/pdf");
            });

            api.MapPut("/UserEatingPlan/UpdateHasEaten", (Pair<long, bool> request, HttpContext context) =>
                nutrition.SetEaten(context.AppUser().Id, request.Item1, request.Item2) ? Results.Ok() : Results.NotFound());

            api.MapPut("/UserEatingPlan/SwapRecipe", (Pair<long, int> request, HttpContext context) =>
                nutrition.Swap(context.AppUser().Id, request.Item1, request.Item2) ? Results.Ok() : Results.NotFound());

            api.MapGet("/Recipes/GetSummaries", (string eatingPlanMealTypeIds, HttpContext context) =>
            {
                var mealTypes = (eatingPlanMealTypeIds ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                var recipes = nutrition.Recipes.Where(r => mealTypes.Count == 0 || mealTypes.Contains(r.MealTypeId));
                return Results.Json(recipes.Select(r => RecipeSummary(context, nutrition, r)));
            });

            api.MapGet("/Recipes/GetNewest", (HttpContext context) =>
                Results.Json(RecipeSummary(context, nutrition, nutrition.Recipes.OrderByDescending(r => r.Id).First())));

            api.MapGet("/Recipes/GetTags", () => Results.Json(nutrition.RecipeTags));

            api.MapGet("/Recipes/GetDetails", (int recipeId, HttpContext context) =>
            {
                var r = nutrition.FindRecipe(recipeId);
                if (r == null)
                    return Results.NotFound();
                return Results.Json(new
                {
                    r.Id,
                    r.Name,
                    ThumbnailFullUrl = FileUrl(context, r.Image),
                    r.MealTypeId,
                    r.Calories,
                    r.Ingredients,
                    Steps = r.Steps.Select((step, i) => new { Index = (i + 1).ToString(), Id = i + 1, Step = step }),
                    NutritionFacts = Facts(r).Select(f => new { f.NutritionFactName, Value = f.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) }),
                    Tags = nutrition.RecipeTags.Where(t => r.TagIds.Contains(t.Id)).Select(t => new { Id = t.Id, TagId = t.Id, TagName = t.Name }),
                    HasLiked = nutrition.Likes(context.AppUser().Id, r.Id)
                });
            });

            api.MapPut("/Recipes/ToggleLike", (LikeRequest request, HttpContext context) =>
            {
                if (nutrition.FindRecipe(request.RecipeId) == null)
                    return Results.NotFound();
                var total = nutrition.SetLike(context.AppUser().Id, request.RecipeId, request.MarkedAsLiked);
                return Results.Json(new { request.RecipeId, request.MarkedAsLiked, TotalLikes = total });
            });

            api.MapGet("/Nutrition/GetIndex", (HttpContext context) => Results.Json(new
            {
                CategorizedVideos = nutrition.LibraryTags.Select(tag => new
                {
                    Tag = new { tag.Id, tag.Name, IsActive = true },
                    Nutritions = nutrition.Library.Where(i => i.TagId == tag.Id).Select(i => LibraryModel(context, nutrition, i))
                }),
                Favorites = nutrition.Library.Where(i => nutrition.IsFavorite(context.AppUser().Id, i.Id)).Select(i => LibraryModel(context, nutrition, i))
            }));

            api.MapGet("/Nutrition/Search", (string text, HttpContext context) =>
                Results.Json(nutrition.Library.Where(i => i.Title.Contains(text ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                    .Select(i => LibraryModel(context, nutrition, i))));

            api.MapGet("/Nutrition/GetDetails", (int id, HttpContext context) =>
            {
                var i = nutrition.Library.FirstOrDefault(item => item.Id == id);
                if (i == null)
                    return Results.NotFound();
                if (!i.CanWatch(context.AppUser()))
                    return Results.StatusCode(StatusCodes.Status403Forbidden);
                return Results.Json(new
                {
                    i.Id,
                    NutritionType = i.Type,
                    i.Title,
                    i.Description,
                    ImageUrl = FileUrl(context, i.Image),
                    VideoUrl = Workouts.MediaUrl(Workouts.Media(context.Request), i.Video),
                    InstructionsUrl = FileUrl(context, i.Instructions),
                    NutritionUrl = FileUrl(context, i.Facts),
                    Content = i.Type == 2 ? Pdf(i.Title, new[] { i.Description }) : null,
                    FavoriteForUser = nutrition.IsFavorite(context.AppUser().Id, i.Id),
                    i.SubsCanSee, i.SubsCanWatch, i.TrialCanSee, i.TrialCanWatch, i.ExpCanSee, i.ExpCanWatch, i.MilitaryCanSee, i.MilitaryCanWatch
                });
            });

            api.MapPut("/Nutrition/ToggleFavorite", (FavoriteRequest request, HttpContext context) =>
            {
                if (nutrition.Library.All(i => i.Id != request.NutritionId))
                    return Results.NotFound();
                nutrition.SetFavorite(context.AppUser().Id, request.NutritionId, request.MarkedAsFavorite);
                return Results.Json(request);
            });

            app.MapGet("/svc/api/Nutrition/File/{name}", (string name) => name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)
                ? Results.Bytes(Pdf(name, Array.Empty<string>()), "application/pdf")
                : Results.Bytes(Encoding.UTF8.GetBytes(name), "application/octet-stream"));
        }

        /// <summary>The user's current plan and its day (from 0) for a week (from 0) and day (1 to 7); a null plan when none or the day is not in it.</summary>
        private static (Area.UserPlan Plan, int Day) PlanDay(Area nutrition, ServerData.User user, int weekNumber, int dayNumber)
        {
            var plan = nutrition.CurrentPlan(user.Id);
            var day = weekNumber * 7 + dayNumber - 1;
            return plan == null || dayNumber < 1 || dayNumber > 7 || day < 0 || day >= Days(nutrition, plan) ? (null, day) : (plan, day);
        }

        private static int Days(Area nutrition, Area.UserPlan plan) =>
            nutrition.EatingPlans.First(p => p.Id == plan.EatingPlanId).Weeks * 7;

        private static string PlanName(Area nutrition, Area.UserPlan plan) =>
            nutrition.EatingPlans.First(p => p.Id == plan.EatingPlanId).Name;

        private static string FileUrl(HttpContext context, string name) =>
            string.IsNullOrEmpty(name) ? null : $"{context.Request.Scheme}://{context.Request.Host}/svc/api/Nutrition/File/{Uri.EscapeDataString(name)}";

        private static IEnumerable<(string NutritionFactName, decimal Value, decimal ValueAsCalories)> Facts(Area.Recipe r)
        {
            yield return ("Protein", r.Protein, r.Protein * 4);
            yield return ("Fat", r.Fat, r.Fat * 9);
            yield return ("Carbohydrates", r.Carbohydrates, r.Carbohydrates * 4);
        }

        private static object RecipeSummary(HttpContext context, Area nutrition, Area.Recipe r) => new
        {
            r.Id,
            r.Name,
            ThumbnailFullUrl = FileUrl(context, r.Image),
            r.MealTypeId,
            r.Calories,
            r.TagIds,
            HasLiked = nutrition.Likes(context.AppUser().Id, r.Id)
        };

        /// <summary>The user's plan as the app's UserNutritionPlanModel: weeks from 0, days from 1, dated from the start.</summary>
        private static object PlanJson(HttpContext context, Area nutrition, Area.UserPlan plan)
        {
            var days = Days(nutrition, plan);
            return new
            {
                plan.Id,
                plan.EatingPlanId,
                EatingPlanName = PlanName(nutrition, plan),
                plan.StartDate,
                IsCompleted = DateTime.Today > plan.StartDate.AddDays(days - 1),
                Weeks = Enumerable.Range(0, days / 7).Select(w => new
                {
                    WeekNumber = w,
                    Days = Enumerable.Range(w * 7, 7).Select(d => DayJson(context, nutrition, plan, d))
                })
            };
        }

        private static object DayJson(HttpContext context, Area nutrition, Area.UserPlan plan, int day) => new
        {
            WeekNumber = day / 7,
            DayNumber = day % 7 + 1,
            DayAsDate = plan.StartDate.AddDays(day),
            Meals = nutrition.MealTypes.Select(m => new
            {
                MealTypeId = m.Id,
                MealTypeName = m.Name,
                Recipes = plan.Slots.Where(s => s.Day == day && s.MealTypeId == m.Id).Select(s =>
                {
                    var r = nutrition.FindRecipe(s.RecipeId);
                    return new
                    {
                        s.Id,
                        RecipeId = r.Id,
                        r.Name,
                        ThumbnailFullUrl = FileUrl(context, r.Image),
                        s.HasEaten,
                        r.Calories,
                        NutritionFacts = Facts(r).Select(f => new { f.NutritionFactName, f.Value, f.ValueAsCalories })
                    };
                }).ToList()
            }).Where(m => m.Recipes.Count > 0)
        };

        private static object LibraryModel(HttpContext context, Area nutrition, Area.LibraryItem i) => new
        {
            i.Id,
            NutritionType = i.Type,
            i.Title,
            ImageUrl = FileUrl(context, i.Image),
            IsFavorite = nutrition.IsFavorite(context.AppUser().Id, i.Id),
            i.SubsCanSee, i.SubsCanWatch, i.TrialCanSee, i.TrialCanWatch, i.ExpCanSee, i.ExpCanWatch, i.MilitaryCanSee, i.MilitaryCanWatch
        };

        /// <summary>A one-page PDF (Helvetica, ASCII) with the title and the lines below it.</summary>
        public static byte[] Pdf(string title, IEnumerable<string> lines)
        {
            static string Escape(string text) => new string((text ?? string.Empty).Select(c => c < 32 || c > 126 ? '?' : c).ToArray())
                .Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var content = "BT /F1 14 Tf 18 TL 50 780 Td" + string.Concat(new[] { title }.Concat(lines).Select(l => " (" + Escape(l) + ") '")) + " ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                $"<< /Length {content.Length} >>\nstream\n{content}\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
