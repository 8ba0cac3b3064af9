/* Stand-in for the device's native libraries: built twice, as libnativebridge.so and
   libppysocial.so. Each function the game imports prints its name and arguments and flushes,
   to standard output, or through the printer a host hands in with SetPrinter. */
#include <stdarg.h>
#include <stdio.h>

static void (*printer)(const char *line);

void SetPrinter(void (*print)(const char *line)) { printer = print; }

static void say(const char *format, ...)
{
	char line[4096];
	va_list args;
	va_start(args, format);
	vsnprintf(line, sizeof line, format, args);
	va_end(args);
	if (printer) printer(line);
	else { printf("%s\n", line); fflush(stdout); }
}

/* nativebridge (AndroidNativeInterface) */
void OpenedScene(const char *sceneid) { say("[native] OpenedScene(%s)", sceneid); }
void SetGameState(const char *state) { say("[native] SetGameState(%s)", state); }
void CreateAd(void) { say("[native] CreateAd()"); }
void HideAd(void) { say("[native] HideAd()"); }
void ShowAd(void) { say("[native] ShowAd()"); }
void ShowInterstitial(const char *location) { say("[native] ShowInterstitial(%s)", location); }
void CacheInterstitial(const char *location) { say("[native] CacheInterstitial(%s)", location); }
void FBStreamPublish(const char *attachment) { say("[native] FBStreamPublish(%s)", attachment); }
void ShareIt(const char *message) { say("[native] ShareIt(%s)", message); }
void PurchaseItem(const char *itemid) { say("[native] PurchaseItem(%s)", itemid); }
void FlurryLogEvent(const char *eventname) { say("[native] FlurryLogEvent(%s)", eventname); }
void FlurryOpenCatalog(const char *hook) { say("[native] FlurryOpenCatalog(%s)", hook); }
void ShowDialog(const char *message) { say("[native] ShowDialog(%s)", message); }

/* ppysocial (PPY) */
void Init(const char *config) { say("[ppysocial] Init(%s)", config); }
void ShowPostNewsfeedDialog(const char *message, const char *uri) { say("[ppysocial] ShowPostNewsfeedDialog(%s, %s)", message, uri); }
void ShowSocial(int id) { say("[ppysocial] ShowSocial(%d)", id); }
void ShowChat(void) { say("[ppysocial] ShowChat()"); }
void ShowRecommendMyApp(const char *message) { say("[ppysocial] ShowRecommendMyApp(%s)", message); }
void SetScore(int score, const char *boardID) { say("[ppysocial] SetScore(%d, %s)", score, boardID); }
void UpdateScore(int score, const char *boardID) { say("[ppysocial] UpdateScore(%d, %s)", score, boardID); }
void ShowPayment(const char *name, const char *desc, int price, const char *payload, const char *obj, const char *callback)
{
	say("[ppysocial] ShowPayment(%s, %s, %d, %s, %s, %s)", name, desc, price, payload, obj, callback);
}
void AddChallengeDelegate(const char *obj, const char *callback) { say("[ppysocial] AddChallengeDelegate(%s, %s)", obj, callback); }
void SendChallenge(int challengeID, int receiverID, const char *message, const char *payload, const char *obj, const char *callback)
{
	say("[ppysocial] SendChallenge(%d, %d, %s, %s, %s, %s)", challengeID, receiverID, message, payload, obj, callback);
}
void UpdateChallengeStatus(const char *recordID, int status, const char *obj, const char *callback)
{
	say("[ppysocial] UpdateChallengeStatus(%s, %d, %s, %s)", recordID, status, obj, callback);
}
