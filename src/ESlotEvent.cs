/// <summary>
/// Слот события.
/// </summary>
public enum ESlotEvent
{
    /// <summary>
    /// Нет события.
    /// </summary>
    none,

    /// <summary>
    /// Инициализация игрока.
    /// </summary>
    SlotEventPlayerInited,

    /// <summary>
    /// Запуск таймера бонуса.
    /// </summary>
    SlotEventBonusTimerStarted,

    /// <summary>
    /// Таймер бонуса завершился.
    /// </summary>
    SlotEventBonusTimerFinished,

    /// <summary>
    /// Собрать бонус.
    /// </summary>
    SlotEventBonusCollect,

    /// <summary>
    /// Запустить таймер дневного бонуса.
    /// </summary>
    SlotEventDailyBonusTimerStarted,

    /// <summary>
    /// Таймер дневного бонуса завершился.
    /// </summary>
    SlotEventDailyBonusTimerFinished,

    /// <summary>
    /// Собрать бонус дня.
    /// </summary>
    SlotEventDailyBonusCollect,

    /// <summary>
    /// Пришла информация по бонусу.
    /// </summary>
    SlotEventOnGetBonusInfo,

    /// <summary>
    /// Нажали на кнопку.
    /// </summary>
    SlotEventButtonClick,

    /// <summary>
    /// Изменилось число линии.
    /// </summary>
    SlotEventLinesChange,

    /// <summary>
    /// Нажали на кнопку вызова меню линии.
    /// </summary>
    SlotEventLinesClick,

    /// <summary>
    /// Нажали на кнопку ставки.
    /// </summary>
    SlotEventBetClick,

    /// <summary>
    /// Выбрали максимальную ставку.
    /// </summary>
    SlotEventMaxBetClick,

    /// <summary>
    /// Нажали на кнопку запуска.
    /// </summary>
    SlotEventSpinClick,

    /// <summary>
    /// Нажали на кнопку остановки.
    /// </summary>
    SlotEventStopClick,

    /// <summary>
    /// Принудительный останов барабанов.
    /// </summary>
    SlotEventRealStopClick,

    /// <summary>
    /// Произошел левел-ап.
    /// </summary>
    SlotEventLevelUp,

    /// <summary>
    /// Получены барабаны.
    /// </summary>
    SlotEventReceiveReels,

    /// <summary>
    /// Получен результат спина.
    /// </summary>
    SlotEventReceiveSpinResult,

    /// <summary>
    /// Запуск барабанов.
    /// </summary>
    SlotEventSpin,

    /// <summary>
    /// Остановка барабанов.
    /// </summary>
    SlotEventStop,

    /// <summary>
    /// Остановлен один барабан.
    /// </summary>
    SlotEventReelStopSingle,

    /// <summary>
    /// Остановлен один барабан и воспроизведен звук.
    /// </summary>
    SlotEventReelStopSingleSound,

    /// <summary>
    /// Остановились все барабаны.
    /// </summary>
    SlotEventReelStop,

    /// <summary>
    /// Событие-сбор всех остановившихся барабанов.
    /// </summary>
    SlotEventAllReelsStop,

    /// <summary>
    /// Выигрыш.
    /// </summary>
    SlotEventWin,

    /// <summary>
    /// Показать линии.
    /// </summary>
    SlotEventShowLines,

    /// <summary>
    /// Показать победную комбинацию.
    /// </summary>
    SlotEventShowWinCombination,

    /// <summary>
    /// Пропустить анимации выигрыша.
    /// </summary>
    SlotEventSkipWinAnimation,

    /// <summary>
    /// Пропустить анимации выигрыша для бонусной игры.
    /// </summary>
    SlotEventSkipWinAnimationForBonusGame,

    /// <summary>
    /// Начало обработки очереди событий.
    /// </summary>
    QueueEventStartLoop,

    /// <summary>
    /// Конец обработки очереди событий.
    /// </summary>
    QueueEventFinishLoop,

    /// <summary>
    /// Пауза обработки очереди событий.
    /// </summary>
    QueueEventPause,

    /// <summary>
    /// Возрбновление обработки очереди событий.
    /// </summary>
    QueueEventResume,

    /// <summary>
    /// Пустое событие очереди событий.
    /// </summary>
    QueueEventEmptyEvent,

    /// <summary>
    /// Выигрыш - большой выигрыш.
    /// </summary>
    SlotEventBigWin,

    /// <summary>
    /// Выигрыш - мегавыигрыш.
    /// </summary>
    SlotEventMegaWin,

    /// <summary>
    /// Старт бонусной игры.
    /// </summary>
    SlotEventStartBonusGame,

    /// <summary>
    /// Конец бонусной игры.
    /// </summary>
    SlotEventFinishBonusGame,

    /// <summary>
    /// Подсветить выигрышные комбинации.
    /// </summary>
    SlotEventHighlightSymbols,

    /// <summary>
    /// Начало выделения большого символа.
    /// </summary>
    SlotEventHighlightBigSymbolStart,

    /// <summary>
    /// Конец выделения большого символа.
    /// </summary>
    SlotEventHighlightBigSymbolFinish,

    /// <summary>
    /// Старт бесплатных спинов.
    /// </summary>
    SlotEventStartFreeSpins,

    /// <summary>
    /// Конец бесплатных спинов.
    /// </summary>
    SlotEventFinishFreeSpins,

    /// <summary>
    /// Заблокировать кнопку спинов, по причине отсутствия денег.
    /// </summary>
    SlotEventLockSpinButton,

    /// <summary>
    /// Старт колеса фортуны.
    /// </summary>
    SlotEventStartWheelOfFortune,

    /// <summary>
    /// Проверка возможности нажать спин.
    /// </summary>
    SlotEventTrySpin,

    /// <summary>
    /// Можно спинить.
    /// </summary>
    SlotEventCanSpin,

    /// <summary>
    /// Можно останавливаться.
    /// </summary>
    SlotEventCanStop,

    /// <summary>
    /// Заблокировать все кнопки.
    /// </summary>
    SlotEventLockButtons,

    /// <summary>
    /// Разблокировать все кнопки.
    /// </summary>
    SlotEventUnlockButtons,

    /// <summary>
    /// Успешная инициализация FB.
    /// </summary>
    SlotEventFBInited,

    /// <summary>
    /// Успешный вход в аккаунт FB.
    /// </summary>
    SlotEventFBLoggedIn,

    /// <summary>
    /// Выход из аккаунта FB.
    /// </summary>
    SlotEventFBLoggedOut,

    /// <summary>
    /// Ошибка входа в аккаунт FB.
    /// </summary>
    SlotEventFBLoginFiled,

    /// <summary>
    /// Нажали на кнопку "Поделиться в FB".
    /// </summary>
    SlotEventFBShareClick,

    /// <summary>
    /// Старт дабла.
    /// </summary>
    SlotEventStartDouble,

    /// <summary>
    /// Выигрыш в колесе фортуны.
    /// </summary>
    SlotEventDoubleWin,

    /// <summary>
    /// Проигрыш в колесе фортуны.
    /// </summary>
    SlotEventDoubleLoose,

    /// <summary>
    /// Нажали на кнопку "Купить за реальные деньги".
    /// </summary>
    SlotEventHUDBuyButtonClick,

    /// <summary>
    /// Нажали на кнопку "Открыть распродажу".
    /// </summary>
    SlotEventHUDSaleButtonClick,

    /// <summary>
    /// Стартовал таймер распродажи.
    /// </summary>
    SlotEventSaleTimerStarted,

    /// <summary>
    /// Завершился таймер распродажи.
    /// </summary>
    SlotEventSaleTimerFinished,

    /// <summary>
    /// Нажали на кнопку "Настройки".
    /// </summary>
    SlotEventSettingsClick,

    /// <summary>
    /// Вклюуили звук.
    /// </summary>
    SlotEventSettingsSoundOn,

    /// <summary>
    /// Выключили звук.
    /// </summary>
    SlotEventSettingsSoundOff,

    /// <summary>
    /// Включили музыку.
    /// </summary>
    SlotEventSettingsMusicOn,

    /// <summary>
    /// Выключили музыку.
    /// </summary>
    SlotEventSettingsMusicOff,

    /// <summary>
    /// Поменяли режим спинов.
    /// </summary>
    SlotEventSpinModeChanged,

    /// <summary>
    /// Обновить панель с промо-информацией.
    /// </summary>
    SlotEventShowPromotion,

    /// <summary>
    /// Обновить игровой элемент Лобби.
    /// </summary>
    SlotEventReinitLobbyGameItem,

    /// <summary>
    /// Обновить цены in-app.
    /// </summary>
    SlotEventPriceUpdated,

    /// <summary>
    /// Событие после покупки в маркете.
    /// </summary>
    SlotEventOnPurchaseEvent,

    /// <summary>
    /// Запрос обновления цен.
    /// </summary>
    SlotEventNeedRefreshPrice,

    /// <summary>
    /// Реинициализация профиля игрока.
    /// </summary>
    SlotEventPlayerReinited,

    /// <summary>
    /// Показать профит фрибета.
    /// </summary>
    SlotEventShowFreeSpinsWin,

    /// <summary>
    /// Показать профит левелапа.
    /// </summary>
    SlotEventShowLevelUpWin,

    /// <summary>
    /// Показать доступность игры.
    /// </summary>
    SlotEventShowGameAvailableWin,

    /// <summary>
    /// Показать диалог Rate us.
    /// </summary>
    SlotEventShowRateUsWin,

    /// <summary>
    /// Подсветить монету.
    /// </summary>
    SlotEventHighlightCoin,

    /// <summary>
    /// Сдвинуть барабаны влево.
    /// </summary>
    SlotEventShiftReel,

    /// <summary>
    /// Заблокировать барабаны.
    /// </summary>
    SlotEventLockReels,

    /// <summary>
    /// Нажали на кнопку с картинкой приза.
    /// </summary>
    SlotEventShowArtefact,

    /// <summary>
    /// Ресурсы для слота загружены.
    /// </summary>
    SlotEventOnSlotResourcesLoaded,

    /// <summary>
    /// Создался слот.
    /// </summary>
    SlotEventOnSlotLoaded,

    /// <summary>
    /// Выгрузился слот.
    /// </summary>
    SlotEventOnSlotUnloaded,

    /// <summary>
    /// Остановка автоспина.
    /// </summary>
    SlotEventStopAutoSpin,

    /// <summary>
    /// Подключение к социальному сервису.
    /// </summary>
    SlotEventSocialLogin,

    /// <summary>
    /// Отключение от социального сервиса.
    /// </summary>
    SlotEventSocialLogout,

    /// <summary>
    /// Обмен данными с социальным сервисом для обновления информации пользователя социального сервиса.
    /// </summary>
    SlotEventSocialShare,

    /// <summary>
    /// Изменение информации пользователя социального сервиса.
    /// </summary>
    SlotEventSocialProfileChanged,

    // dialog events
    DialogShow,
    DialogHide,

    SlotEventShowPayTable,

    AnticipationBegin,

    OnGetVideoReward,

    /// <summary>
    /// count must stay last. Its value equals the number of events before it, none included, so new
    /// events go above it.
    /// </summary>
    ShowAds,

    /// <summary>
    /// Всё.
    /// </summary>
    count
}

/// <summary>
/// nothing is 0, so a default EAdsType means no ad.
/// </summary>
public enum EAdsType
{
    nothing,
    static_interstitial,
    video_interstitial,
    rewardvideo_interstitial,
    banner
}
