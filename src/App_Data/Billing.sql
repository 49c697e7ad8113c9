CREATE TABLE IF NOT EXISTS ArrangementTemplate (
    ArrangementTemplateKey INTEGER PRIMARY KEY AUTOINCREMENT,
    TemplateID TEXT NOT NULL,
    ArrangementType INTEGER NOT NULL,
    NumberOfPayments INTEGER NOT NULL DEFAULT 0,
    ArrangedPaymentAmount NUMERIC NOT NULL DEFAULT 0,
    Frequency INTEGER NOT NULL DEFAULT 0,
    DueByDays INTEGER NOT NULL DEFAULT 0,
    DownPaymentAmount NUMERIC NOT NULL DEFAULT 0,
    DownPaymentDueDays INTEGER NOT NULL DEFAULT 0,
    PaymentAveraged INTEGER NOT NULL DEFAULT 0,
    PaymentsOnly INTEGER NOT NULL DEFAULT 0,
    PayOldestFirst INTEGER NOT NULL DEFAULT 0,
    IncludeCurrent INTEGER NOT NULL DEFAULT 0,
    DefaultTemplate INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS PaymentArrangement (
    PaymentArrangementKey INTEGER PRIMARY KEY AUTOINCREMENT,
    ArrangementTemplateKey INTEGER NOT NULL REFERENCES ArrangementTemplate (ArrangementTemplateKey)
);
